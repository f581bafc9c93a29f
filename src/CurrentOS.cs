/// <summary>
/// Distinguishes macOS from all other operating systems, which share WindowsOrOther.
/// </summary>
public enum CurrentOS {
    WindowsOrOther,
    MacOs
}
