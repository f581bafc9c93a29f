/// <summary>
/// Four screen sizes ordered from Mobile 0 up to Desktop 3.
/// </summary>
public enum Screens {
    Mobile,
    Tablet,
    Laptop,
    Desktop
}
