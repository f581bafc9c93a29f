/*
 * Renders the Dynamic HUD feature card for the home page: a fixed image, a localized heading and a
 * localized link to the default help page.
 */
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

/// <summary>
/// Feature card for Dynamic HUD, built the same way as the other home page feature cards.
/// </summary>
public class DynamicHudCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "home__dynamic-hud-card home__feature-card  column gap_2x");
        // The image is added as raw markup, with a path relative to the page's base address.
        builder.AddMarkupContent(2, "<img src=\"./images/home/DynamicHudCard.png\">");

        builder.OpenElement(3, "h4");
        builder.AddContent(4, Loc["Dynamic HUD"].Value);
        builder.CloseElement();

        builder.OpenComponent<HyperLink>(5);
        builder.AddAttribute(6, "Locator", HelpLocator.Default);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(8, Loc["More Details"].Value);
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    #region Properties

    /// <summary>
    /// The card's strings come from the home page resources, not from the admin or common resources
    /// used on other pages.
    /// </summary>
    [Inject]
    private IStringLocalizer<HomePageResources> Loc { get; set; }

    #endregion
}
