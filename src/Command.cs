using System;

namespace calsalia.com.client;

// A Command does what it is ordered to do
public record Command<T>(Func<T, T> Execute, Func<T, bool> CanExecute = null) : IAction<T>
{
    public T Reduce(T report)
    {
        return Execute(report);
    }

    public bool CanReduce(T app)
    {
        // With no CanExecute given, the command is always allowed to run.
        return CanExecute?.Invoke(app) ?? true;
    }
}
