/*
 * Renders the home-page feature card for putting hands into player notes: an image, a localized
 * heading and description, and a "More Details" HyperLink into the notes help page. Its structure
 * and sequence numbers mirror the other feature cards.
 */
using calsalia.com.client.Components.Common;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class NoteHandCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "home__note-hand-card home__feature-card  column gap_2x");
        builder.AddMarkupContent(2, "<img src=\"./images/home/HandNoteCard.png\">\r\n\r\n    ");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "column gap_1x");
        builder.OpenElement(5, "h4");
        builder.AddContent(6, Loc["Hand into Note"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n        ");
        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "class", "priority_low");
        // The key contains an ampersand; AddContent emits text, so it is HTML-encoded rather than
        // read as markup.
        builder.AddContent(10, Loc["Drag & drop hands into the notes on a player for future reference."].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n\r\n    ");

        builder.OpenComponent<HyperLink>(12);
        // The locator receives only a path string; changing it retargets this card's link alone.
        builder.AddAttribute(13, "Locator", new HelpLocator("Features/notes"));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
        {
            // "More Details" is a shared key, so translating it once covers every card that uses
            // it.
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
