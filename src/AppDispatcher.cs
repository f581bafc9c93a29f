using System.Text.RegularExpressions;
using GraphQL.Client;

namespace calsalia.com.client;

/// <summary>
/// Holds the current App, reduces the actions dispatched to it and tells the root of each change.
/// A reduction that leaves a new request in App.Request sends it; its reply comes back as a
/// ResponseReceivedEvent with the request's handler.
/// </summary>
public class AppDispatcher
{
    private readonly object _lock = new();
    private readonly ILocalStorageService _localStorageService;
    private readonly IHost _host;

    public AppDispatcher(ILocalStorageService localStorageService, IHost host)
    {
        _localStorageService = localStorageService;
        _host = host;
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

        if (newApp.Request != oldApp.Request && newApp.Request is Request<App> request)
            _ = SendAsync(request, newApp.LocalStorage.Token);

        AppChanged?.Invoke(newApp);
    }

    private async Task SendAsync(Request<App> request, string token)
    {
        var text = request.Operation.Text;
        var (success, error) = await _host.SendAsync(text + GetUsedFragments(text), request.Operation is QueryOperation, token, typeof(RootQueryResponse));

        Dispatch(new ResponseReceivedEvent(app => success is not null ? request.OnSuccessfulResponse(success, app) : request.OnErrorResponse(error, app)));
    }

    /// <summary>
    /// The definitions of GraphQLHelper.Fragments that the text spreads, and no others.
    /// </summary>
    public static string GetUsedFragments(string text) =>
        string.Concat(Regex.Split(GraphQLHelper.Fragments, @"(?=\r\nfragment )")
                           .Where(definition => Regex.Match(definition, @"fragment (\w+) on") is { Success: true } match
                                                && Regex.IsMatch(text, @"\.\.\.\s*" + match.Groups[1].Value + @"\b")));
}

public static class DispatcherHelper
{
    public static void Dispatch(this IAction<App> action, AppDispatcher dispatcher) => dispatcher.Dispatch(action);
}

/// <summary>
/// An action that reports what happened outside the app, such as a finished fetch.
/// </summary>
public record Event<T>(Func<T, T> Handle) : Command<T>(Handle);
