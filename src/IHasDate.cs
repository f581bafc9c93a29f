/// <summary>
/// Implemented by types that expose a DateTime named Date.
/// </summary>
public interface IHasDate {
    DateTime Date { get; }
}
