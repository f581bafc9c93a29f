/*
 * Wraps its child content in a grid div marked as a schema.org FAQPage, appending the caller's
 * Class to the fixed classes. Question items nested inside it therefore fall within that page's
 * microdata scope.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages
{
    public class FaqSection : BaseComponent
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "faq-section grid gap_2x " + Class);
            builder.AddAttribute(2, "itemscope");
            builder.AddAttribute(3, "itemtype", "https://schema.org/FAQPage");
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }
}
