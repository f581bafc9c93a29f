/*
 * Renders one step as a row: a span with the step number, then whatever content the parent passes
 * in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages.Home;

/// <summary>
/// One numbered step of the steps block.
/// </summary>
public class HomeStep : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "home-step row gap_2x " + Class);
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "home-step__number");
        // The int is rendered as its text, so a StepNumber that was never set shows 0.
        builder.AddContent(4, StepNumber);
        builder.CloseElement();
        // ChildContent renders in place, after the number span and inside the same row.
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }

    #region Parameters

    [Parameter]
    public int StepNumber { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    #endregion
}
