using System;
using System.Threading.Tasks;

namespace calsalia.com.client;

// A step of data changing with slower response
// ReduceAsync: function that gets old state, fetches new data and return modified state
public record AsyncCommand<T>(Func<T, Task<T>> ReduceAsync) : IAsyncAction<T>
{
    /// <summary>
    /// Explicit, because a method named ReduceAsync would clash with the delegate property.
    /// </summary>
    Task<T> IAsyncAction<T>.ReduceAsync(T state) => ReduceAsync(state);
}
