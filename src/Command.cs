using System;

namespace calsalia.com.client;

// A Command does what it is ordered to do
public record Command<T>(Func<T, T> Execute, Func<T, bool> CanExecute = null) : IAction<T>
{
    public T Reduce(T state)
    {
        return Execute(state);
    }

    public bool CanReduce(T state)
    {
        // With no CanExecute given, the command is always allowed to run.
        return CanExecute?.Invoke(state) ?? true;
    }
}
