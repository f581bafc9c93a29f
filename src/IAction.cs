namespace calsalia.com.client;

/// <summary>
/// Any action, whatever state it works on.
/// </summary>
public interface IAction
{
}

 public interface IAction<TState> : IAction
{
    public TState Reduce(TState state);

    /// <summary>
    /// By default every state can be reduced.
    /// </summary>
    public bool CanReduce(TState state) => true;
}
