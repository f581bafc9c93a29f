using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components;

/// <summary>
/// Shows a spinner while loading; the content is rendered, and so read, only once it is loaded.
/// </summary>
public class Loader : BaseComponent
{
    [Parameter] public bool IsLoading { get; set; }
    [Parameter] public string LoaderClass { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (IsLoading)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", $"loader {LoaderClass} {Class}");
            __builder.CloseElement();
        }
        else
        {
            __builder.AddContent(2, ChildContent);
        }
    }
}
