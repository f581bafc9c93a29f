/*
 * Wraps its ChildContent in five nested div elements whose classes run from circle five down to
 * circle one, so the content sits in the innermost div. The optional Class parameter is appended
 * to the outermost element.
 */
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages.Home;

public class NestedCircles : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Class follows the fixed class, so a null Class leaves "nested-circles " with a trailing
        // space, which the browser ignores.
        builder.AddAttribute(1, "class", "nested-circles " + Class);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "nested-circles__circle-five");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "nested-circles__circle-four");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "nested-circles__circle-three");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "nested-circles__circle-two");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "nested-circles__circle-one");
        // A null ChildContent adds no frames, leaving the innermost circle empty.
        builder.AddContent(12, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    #region Parameters

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    #endregion
}
