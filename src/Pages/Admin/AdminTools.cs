/*
 * Provides two building blocks for the staff tool panel. One is a group that puts a header above a
 * row of its child content. The other is a secondary-styled button that hands its Command and
 * content to the shared Button component. Both append the Class parameter to their own CSS
 * classes.
 */
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Pages.Admin;

/// <summary>
/// A titled group of the staff's tool buttons.
/// </summary>
public class AdminToolGroup : BaseComponent
{
    [Parameter] public string Header { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "admin-tool-group column gap_1x " + Class);
        __builder.OpenElement(2, "h4");
        __builder.AddContent(3, Header);
        __builder.CloseElement();
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "row gap_1x wrap");
        __builder.AddContent(6, ChildContent);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}

/// <summary>
/// A tool button that dispatches its Command.
/// </summary>
public class AdminToolButton : BaseComponent
{
    [Parameter] public IAction<App> Command { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Button>(0);
        __builder.AddAttribute(1, "ButtonStyle", ButtonStyle.Secondary);
        __builder.AddAttribute(2, "Class", "admin-tool-button " + Class);
        // The command is passed through unchanged; what a click does with it is up to Button.
        __builder.AddAttribute(3, "Command", Command);
        __builder.AddAttribute(4, "ChildContent", ChildContent);
        __builder.CloseComponent();
    }
}
