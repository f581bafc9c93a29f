/*
 * Renders one home-page feature card: a fixed image, a localized heading and description, and a
 * HyperLink whose help locator points at the HUD editor introduction. The markup matches the other
 * feature cards, which differ only in class, image, texts and help path.
 */
using calsalia.com.client.Components.Common;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class HudEditorCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "home__hud-editor-card home__feature-card  column gap_2x");
        // The image tag and trailing whitespace go out as one raw markup frame, so the image path
        // is neither localized nor escaped.
        builder.AddMarkupContent(2, "<img src=\"./images/home/HudEditorCard.png\">\r\n\r\n    ");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "column gap_1x");
        builder.OpenElement(5, "h4");
        builder.AddContent(6, Loc["HUD Editor"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n        ");
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "priority_low");
        builder.AddContent(10, Loc["Create custom HUDs and popups with thousands of stats."].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n\r\n    ");

        builder.OpenComponent<HyperLink>(12);
        // A new HelpLocator is built on every render from the path string; changing that string
        // changes where "More Details" leads.
        builder.AddAttribute(13, "Locator", new HelpLocator("HudEditor/hud-editor-introduction"));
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
