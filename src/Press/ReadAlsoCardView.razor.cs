/*
 * Renders one card for a related article: its date as a caption and its title as a link whose
 * target comes from BlogHelper.GetLocator.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using calsalia.com.client.Components.Common;

namespace calsalia.com.client.Press;

public class ReadAlsoCardView : BaseComponent
{
    [Parameter]
    public BlogArticle Article { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "read-also-card bordered roudned continer column gap_1x");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "caption");
        // The format writes the full month name in the current culture, a two-digit day and a
        // four-digit year.
        builder.AddContent(4, Article.Date.ToString("MMMM dd, yyyy"));
        builder.CloseElement();
        builder.AddMarkupContent(5, "\r\n    ");
        builder.OpenComponent<HyperLink>(6);
        builder.AddAttribute(7, "LinkStyle", LinkStyle.Primary);
        // The target is passed as a Locator rather than as the Href string the other links in
        // these views use.
        builder.AddAttribute(8, "Locator", BlogHelper.GetLocator(Article));
        builder.AddAttribute(9, "ChildContent", new RenderFragment(titleBuilder => titleBuilder.AddContent(10, Article.Title)));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
