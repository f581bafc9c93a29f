/*
 * Renders one FAQ entry as schema.org Question microdata, with the answer nested as its
 * acceptedAnswer. Question and Answer are resource keys rather than display text. They are
 * resolved through the Localizer supplied by the parent, which must be set before rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages
{
    public class Faq : BaseComponent
    {
        [Parameter]
        public string Question { get; set; }
        [Parameter]
        public string Answer { get; set; }

        [Parameter]
        public IStringLocalizer Localizer { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "faq column gap_2x");
            // This overload adds a boolean attribute with the value true, which renders as a bare
            // itemscope attribute.
            builder.AddAttribute(2, "itemscope");
            builder.AddAttribute(3, "itemprop", "mainEntity");
            builder.AddAttribute(4, "itemtype", "https://schema.org/Question");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "faq__question");
            builder.AddAttribute(7, "itemprop", "name");
            builder.AddContent(8, Localizer[Question]);
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n    ");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "faq__answer");
            builder.AddAttribute(12, "itemscope");
            builder.AddAttribute(13, "itemprop", "acceptedAnswer");
            builder.AddAttribute(14, "itemtype", "https://schema.org/Answer");
            builder.OpenElement(15, "meta");
            builder.AddAttribute(16, "itemprop", "text");
            // The answer is looked up twice, once for the meta text property and once for the
            // visible text, so both carry the same localized value.
            builder.AddAttribute(17, "content", Localizer[Answer].Value);
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n        ");
            builder.AddContent(19, Localizer[Answer].Value);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
