using GraphQL.Client;

namespace calsalia.com.client;

/// <summary>
/// Holds the current App, reduces the actions dispatched to it and tells the root of each change.
/// </summary>
public class AppDispatcher
{
    private readonly object _lock = new();
    private readonly ILocalStorageService _localStorageService;

    public AppDispatcher(ILocalStorageService localStorageService)
    {
        _localStorageService = localStorageService;
    }

    public App App { get; private set; }

    /// <summary>
    /// Raised after every reduction with the new state.
    /// </summary>
    public event Action<App> AppChanged;

    /// <summary>
    /// Starts from the given state with the LocalStorage that the browser keeps.
    /// </summary>
    public void Start(App app)
    {
        App = app with { Dispatcher = this, LocalStorage = _localStorageService.GetLocalStorage() };
    }

    /// <summary>
    /// Reduces synchronously; an exception of the reducer reaches the caller and leaves the state
    /// as it was.
    /// </summary>
    public void Dispatch(IAction<App> action)
    {
        App oldApp, newApp;

        lock (_lock)
        {
            if (!action.CanReduce(App))
                return;

            oldApp = App;
            newApp = action.Reduce(oldApp) with { Dispatcher = this };
            App = newApp;
        }

        if (newApp.LocalStorage != oldApp.LocalStorage)
            _localStorageService.SetLocalStorage(newApp.LocalStorage);

        AppChanged?.Invoke(newApp);
    }
}

public static class DispatcherHelper
{
    public static void Dispatch(this IAction<App> action, AppDispatcher dispatcher) => dispatcher.Dispatch(action);
}

/// <summary>
/// An action that reports what happened outside the app, such as a finished fetch.
/// </summary>
public record Event<T>(Func<T, T> Handle) : Command<T>(Handle);
