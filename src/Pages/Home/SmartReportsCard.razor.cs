/*
 * Renders the home-page feature card for smart reports: an image, a localized heading and
 * description, and a "More Details" HyperLink whose locator points at the smart reports help page.
 * Apart from whitespace in its raw markup, it follows the same layout as the other feature cards.
 */
using calsalia.com.client.Components.Common;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class SmartReportsCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "home__smart-reports-card home__feature-card  column gap_2x");
        // The extra spaces inside this markup only add whitespace text; they do not change the
        // element structure.
        builder.AddMarkupContent(2, "<img src=\"./images/home/SmartReportsCard.png\">\r\n    \r\n    ");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "column gap_1x");
        builder.OpenElement(5, "h4");
        builder.AddContent(6, Loc["Smart Reports"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n        ");
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "priority_low");
        // This key has no trailing period, unlike the other cards' descriptions, and must match
        // its resource entry exactly.
        builder.AddContent(10, Loc["The most advanced reporting system on the market"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n    \r\n    ");

        builder.OpenComponent<HyperLink>(12);
        // The locator path is the only link target here; changing it retargets "More Details".
        builder.AddAttribute(13, "Locator", new HelpLocator("Features/smart-reports"));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
        {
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
