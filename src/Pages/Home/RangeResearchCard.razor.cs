/*
 * Renders the home-page feature card for player pool research: an image, a localized heading and
 * description, and a "More Details" HyperLink whose locator points at the multi-player reports
 * help page. Structure, classes and sequence numbers follow the same layout as the other feature
 * cards.
 */
using calsalia.com.client.Components.Common;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class RangeResearchCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "home__range-research-card home__feature-card  column gap_2x");
        // The image is inlined as one raw-markup frame.
        builder.AddMarkupContent(2, "<img src=\"./images/home/RangeResearchCard.png\">\r\n\r\n    ");

        // Groups heading and description into one block, so the card's own gap applies between
        // image, text block and link.
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "column gap_1x");
        builder.OpenElement(5, "h4");
        builder.AddContent(6, Loc["Analyze Player Pools"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n        ");
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "priority_low");
        builder.AddContent(10, Loc["Split player pool into categories and research their tendencies."].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n\r\n    ");

        builder.OpenComponent<HyperLink>(12);
        // Only the path string distinguishes this link from the other cards' links.
        builder.AddAttribute(13, "Locator", new HelpLocator("Features/multi-player-reports"));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
        {
            // The link text is written by a lambda over the inner builder, so sequence number 15
            // belongs to that fragment.
            content.AddContent(15, Loc["More Details"].Value);
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    #region Properties

    [Inject]
    private IStringLocalizer<HomePageResources> Loc { get; set; }

    #endregion
}
