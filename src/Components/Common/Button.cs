using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// A button that dispatches its Command and raises OnClick when clicked. Other attributes, such as
/// type and disabled, go to the button element as they are.
/// </summary>
public class Button : BaseComponent {
    [Parameter] public ButtonStyle ButtonStyle { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public IAction<App> Command { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object> Attributes { get; set; }

    private async Task Click() {
        if(Command != null)
            DispatcherHelper.Dispatch(Command, AppDispatcher);
        await OnClick.InvokeAsync();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "button");
        __builder.AddMultipleAttributes(1, Attributes);
        __builder.AddAttribute(2, "class", $"button button_style_{ButtonStyle} {Class}".ToLower());
        if(Command != null || OnClick.HasDelegate)
            __builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
        __builder.AddContent(4, ChildContent);
        __builder.CloseElement();
    }
}
