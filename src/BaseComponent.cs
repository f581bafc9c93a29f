/*
 * Blazor component bases that wrap reducer functions as commands and send them through the
 * injected AppDispatcher. ScopedComponent lets a component write reducers over its own TState,
 * which a translator lifts into App commands before dispatch.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client;

public class BaseComponent : ComponentBase
{
    [Parameter]
    public string Class { get; set; }


    [Inject]
    public AppDispatcher AppDispatcher { get; set; }

    public void DispatchCommand(Func<App, App> reduce)
    {
        DispatcherHelper.Dispatch(new Command<App>(reduce), AppDispatcher);
    }
}

public class ScopedComponent<TState> : BaseComponent
{
    [CascadingParameter]
    public IAppTranslator<TState> CascadingCommandTranslator { get; set; }

    [Parameter]
    public IAppTranslator<TState> CommandTranslator { get; set; }

    /// <summary>
    /// An explicit CommandTranslator parameter wins over the cascading one. With neither set,
    /// building or dispatching any scoped command throws.
    /// </summary>
    public IAppTranslator<TState> Translator =>
    CommandTranslator ?? CascadingCommandTranslator ?? throw new InvalidOperationException("Assign command translator to " + GetType().Name);

    public IAction<App> Command(Func<TState, TState> reducer, Func<TState, bool> canExecute = null) =>
    new Command<TState>(reducer, canExecute).Translate(Translator);

    /// <summary>
    /// Returns this so that calls can be chained.
    /// </summary>
    public ScopedComponent<TState> DispatchCommand(Func<TState, TState> reducer)
    {
        Command(reducer).Dispatch(AppDispatcher);
        return this;
    }

    public ScopedComponent<TState> DispatchCommand(IAction<TState> command)
    {
        command.Translate(Translator).Dispatch(AppDispatcher);
        return this;
    }

    public CommandTranslator<TInnerState> GetSubTranslator<TInnerState>(Func<IAction<TInnerState>, IAction<TState>> translate) =>
        Translator.GetSubTranslator(translate);
}
