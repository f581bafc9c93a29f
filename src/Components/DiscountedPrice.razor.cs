/*
 * Shows Amount in a span exactly as given, with no number formatting, inside a centered row div
 * whose class list places the caller's Class between the fixed classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Components
{
    public class DiscountedPrice : BaseComponent
    {
        [Parameter]
        public string Amount { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "discounted-price " + Class + " row centered gap_1x");
            __builder.OpenElement(2, "span");
            __builder.AddAttribute(3, "class", "discounted-price__amount");
            __builder.AddContent(4, Amount);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
