using System;
using System.Linq;

namespace calsalia.com.client;

// Provides methods to translate actions from one type to another scope
public record CommandTranslator<T>(Func<IAction<T>, IAction<App>> TranslatorFunction) : IAppTranslator<T>
{
    // Translate an action of type T to an action of type App
    // scopedAction: the action in limited scope (like string or bool)
    // Returns: an action that can change the whole App
    public IAction<App> Translate(IAction<T> scopedAction) => TranslatorFunction(scopedAction);
}

public static class TranslatorHelper
{
    public static IAction<App> Translate<T>(this IAction<T> action, IAppTranslator<T> translator) => translator.Translate(action);

    public static CommandTranslator<TInner> GetSubTranslator<T, TInner>(this IAppTranslator<T> translator, Func<IAction<TInner>, IAction<T>> translate) =>
        new(inner => translator.Translate(translate(inner)));
}
