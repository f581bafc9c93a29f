/*
 * Draws a check mark glyph in a span whose classes combine checkmark, the CSS class that
 * CheckmarkStyle.GetStyle returns, and Class.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components;

public class Checkmark : BaseComponent
{
    [Parameter] public CheckmarkStyle CheckmarkStyle { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "class", $"checkmark {CheckmarkStyle.GetStyle()} {Class}");
        __builder.AddContent(2, "✓");
        __builder.CloseElement();
    }
}
