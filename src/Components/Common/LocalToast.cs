/*
 * Shows a message in a span that clears itself three seconds after Show is called; nothing renders
 * while no message is set.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// A short message beside what it is about, shown for a few seconds.
/// </summary>
public class LocalToast : BaseComponent
{
    private string _message;

    public void Show(string message)
    {
        _message = message;
        StateHasChanged();
        // The delay's continuation runs off the renderer's context, so the reset goes through
        // InvokeAsync before it touches the field and calls StateHasChanged.
        _ = Task.Delay(3000).ContinueWith(_ => InvokeAsync(() =>
        {
            _message = null;
            StateHasChanged();
        }));
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (_message != null)
        {
            __builder.OpenElement(0, "span");
            __builder.AddAttribute(1, "class", "local-toast " + Class);
            __builder.AddContent(2, _message);
            __builder.CloseElement();
        }
    }
}
