/*
 * An action that asynchronously produces a new TState from the current one.
 */
namespace calsalia.com.client; 

public interface IAsyncAction<TState> : IAction {
    Task<TState> ReduceAsync(TState state);
}
