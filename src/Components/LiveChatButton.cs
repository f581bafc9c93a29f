/*
 * Renders a primary Button that asks the page's script to open the live chat. It passes its Class
 * and ChildContent through to that Button.
 */
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace calsalia.com.client.Components;

/// <summary>
/// Opens the live chat through the page's script.
/// </summary>
public class LiveChatButton : BaseComponent
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    [Inject] private IJSRuntime Runtime { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Button>(0);
        __builder.AddAttribute(1, "ButtonStyle", ButtonStyle.Primary);
        __builder.AddAttribute(2, "Class", Class);
        // Only OnClick is given, with no Command, so Button wires its click because OnClick has a
        // delegate. The JavaScript function must exist on the page when clicked, or the interop
        // call throws.
        __builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create(this, async () => await Runtime.InvokeVoidAsync("calsalia.openIntercom")));
        __builder.AddAttribute(4, "ChildContent", ChildContent);
        __builder.CloseComponent();
    }
}
