using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// An icon: the glyph of its Html attribute, or, for the icons without one, a class that the
/// stylesheet draws.
/// </summary>
public class Icon : BaseComponent {
    [Parameter] public Icons Value { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "class", $"icon icon_{Value.ToString().ToLower()} {Class}");
        if(Value.TryGetEnumAttribute(out HtmlAttribute html))
            __builder.AddContent(2, html.Value);
        __builder.CloseElement();
    }
}
