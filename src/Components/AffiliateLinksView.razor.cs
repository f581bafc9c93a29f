/*
 * Shows two labelled home-page links for an affiliate, each built by appending AffiliateId as a
 * query value, with the second also adding a Russian language parameter.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components;

public class AffiliateLinksView: BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "column");
        __builder.OpenElement(2, "span");
        __builder.AddMarkupContent(3, "<span class=\"bold\">English Home Page:</span> https://calsalia.example?a=");
        // The id is added as content, not markup, so it is written as text. An unset id shows as
        // 0.
        __builder.AddContent(4, AffiliateId);
        __builder.CloseElement();
        __builder.AddMarkupContent(5, "\r\n    ");
        __builder.OpenElement(6, "span");
        __builder.AddMarkupContent(7, "<span class=\"bold\">Russian Home Page:</span> https://calsalia.example?a=");
        __builder.AddContent(8, AffiliateId);
        __builder.AddMarkupContent(9, "&lang=ru");
        __builder.CloseElement();
        __builder.CloseElement();
    }
    
    [Parameter] public int AffiliateId { get; set; }

}
