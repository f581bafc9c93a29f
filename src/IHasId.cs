/// <summary>
/// Implemented by types that expose an integer Id.
/// </summary>
public interface IHasId {
    int Id { get; }
}
