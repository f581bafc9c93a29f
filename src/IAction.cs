namespace calsalia.com.client;

 public interface IAction<TState> : IAction
{
    public TState Reduce(TState state);

    /// <summary>
    /// By default every state can be reduced.
    /// </summary>
    public bool CanReduce(TState state) => true;
}
