/*
 * Converts an action on TState into an untyped IAction.
 */
namespace calsalia.com.client;

public interface ITranslator<TState> {
    IAction Translate(IAction<TState> action);
}
