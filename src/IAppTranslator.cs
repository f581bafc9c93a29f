/*
 * Converts an action on TState into an action on App.
 */
namespace calsalia.com.client;

public interface IAppTranslator<TState> {
    IAction<App> Translate(IAction<TState> action);
}
