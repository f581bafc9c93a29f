/*
 * Renders the home page's support section: a localized heading and lead line, then three clickable
 * cards in a column that the laptop-row class can lay out as a row. The first two cards are
 * HyperLink components, one addressed by a help locator and one by a fixed forum address. The
 * third is a Button whose click runs OpenIntercom, which calls page script through the injected
 * IJSRuntime. All visible text comes from the injected localizer, so both injected properties must
 * be set before the first render.
 */
using calsalia.com.client.Components.Common;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace calsalia.com.client.Pages.Home;

public class HomeSupportBlock : BaseComponent
{
    /// <summary>
    /// Sequence numbers are literal constants so Blazor's diff can match each frame to the same
    /// frame on the next render; computing them or giving two different frames one number would
    /// make updates mismatch or rebuild content. Every Open call must be balanced by its matching
    /// Close in reverse order of opening.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Class comes from the base component; a null Class concatenates as empty, leaving "
        // column gap_4x" with a harmless leading space.
        builder.AddAttribute(1, "class", Class + " column gap_4x");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "column gap_2x centered centered-text");
        builder.OpenElement(4, "h2");
        // The English text is the localizer key, so editing it changes which resource entry is
        // looked up and existing translations stop matching.
        builder.AddContent(5, Loc["CalsaLia support is always here"].Value);
        builder.CloseElement();
        // Whitespace frames reproduce the source markup's line breaks as text nodes, which can
        // affect spacing between inline content.
        builder.AddMarkupContent(6, "\r\n        ");
        // "lead" is emitted as an element name, not a class, so any styling has to target the tag.
        builder.OpenElement(7, "lead");
        builder.AddContent(8, Loc["Do you have any question? We are always ready to help."].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n    ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "column gap_4x laptop-row");

        // The card markup is passed as ChildContent, so HyperLink decides how it is wrapped; this
        // card is addressed through Locator rather than Href.
        builder.OpenComponent<HyperLink>(12);
        builder.AddAttribute(13, "LinkStyle", LinkStyle.PlainText);
        builder.AddAttribute(14, "Locator", HelpLocator.Default);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
        {
            // The lambda writes into the builder it receives, not the outer one; its sequence
            // numbers continue the outer series and must stay fixed like the rest.
            content.OpenElement(16, "div");
            content.AddAttribute(17, "class", "home-support-block__card row centered gap_4x laptop-column laptop-left-aligned");
            // Both images are always emitted; only their tablet-or-mobile and laptop-or-wider
            // classes decide which one is seen at a given width.
            content.AddMarkupContent(18, "<img class=\"tablet-or-mobile\" src=\"./images/home/SupportBlock_Manual_Mobile.png\">\r\n            <img class=\"laptop-or-wider\" src=\"./images/home/SupportBlock_Manual_Desktop.png\">\r\n\r\n            ");
            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "column left-aligned gap_2x");
            content.OpenElement(21, "span");
            content.AddAttribute(22, "class", "home-support-block__header");
            content.AddContent(23, Loc["Manual"].Value);
            content.CloseElement();
            content.AddMarkupContent(24, "\r\n                ");
            content.OpenElement(25, "span");
            content.AddAttribute(26, "class", "priority_low");
            content.AddContent(27, Loc["Detailed manual about features and usages of CalsaLia."].Value);
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(28, "\r\n\r\n        ");

        builder.OpenComponent<HyperLink>(29);
        builder.AddAttribute(30, "LinkStyle", LinkStyle.PlainText);
        // This card targets a fixed absolute address through Href instead of a Locator.
        builder.AddAttribute(31, "Href", "https://forumserver.twoplustwo.com/301/calsalia/");
        builder.AddAttribute(32, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(33, "div");
            content.AddAttribute(34, "class", "home-support-block__card row centered gap_4x laptop-column laptop-left-aligned");
            content.AddMarkupContent(35, "<img class=\"tablet-or-mobile\" src=\"./images/home/SupportBlock_Coaching_Mobile.png\">\r\n            <img class=\"laptop-or-wider\" src=\"./images/home/SupportBlock_Coaching_Desktop.png\">\r\n            ");
            content.OpenElement(36, "div");
            content.AddAttribute(37, "class", "column left-aligned gap_2x");
            content.OpenElement(38, "span");
            content.AddAttribute(39, "class", "home-support-block__header");
            content.AddContent(40, Loc["Forum"].Value);
            content.CloseElement();
            content.AddMarkupContent(41, "\r\n                ");
            content.OpenElement(42, "span");
            content.AddAttribute(43, "class", "priority_low");
            content.AddContent(44, Loc["Ask any question on the forum and our community will help you."].Value);
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(45, "\r\n\r\n        ");

        // The third card is a Button because its action is a script call, not navigation.
        builder.OpenComponent<Button>(46);
        builder.AddAttribute(47, "ButtonStyle", ButtonStyle.None);
        // Creating the callback with this as receiver makes Blazor re-render this component after
        // the handler returns; because OpenIntercom is async void, it returns at its first await,
        // before the script call completes.
        builder.AddAttribute(48, "OnClick", EventCallback.Factory.Create(this, OpenIntercom));
        builder.AddAttribute(49, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(50, "div");
            content.AddAttribute(51, "class", "home-support-block__card home-support-block__intercom-button row centered  gap_4x laptop-column laptop-left-aligned");
            content.AddMarkupContent(52, "<img class=\"tablet-or-mobile\" src=\"./images/home/SupportBlock_Forum_Mobile.png\">\r\n            <img class=\"laptop-or-wider\" src=\"./images/home/SupportBlock_Forum_Desktop.png\">\r\n            ");
            content.OpenElement(53, "div");
            content.AddAttribute(54, "class", "column left-aligned gap_2x");
            content.OpenElement(55, "span");
            content.AddAttribute(56, "class", "home-support-block__header");
            content.AddContent(57, Loc["24/7 Support"].Value);
            content.CloseElement();
            content.AddMarkupContent(58, "\r\n                    ");
            content.OpenElement(59, "span");
            content.AddAttribute(60, "class", "priority_low");
            content.AddContent(61, Loc["Our support team is available 24/7 throught the live chat."].Value);
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();

        // Closes the card row, then the outer section div, in reverse order of opening.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Calls a script function named "calsalia.openIntercom" that the page must define. The call is
    /// awaited only so the interop finishes.
    /// </summary>
    private async void OpenIntercom()
    {
        // The identifier is resolved against the browser's global object when the call runs, so
        // the script defining it must be loaded before any click.
        await Runtime.InvokeVoidAsync("calsalia.openIntercom");
    }

    #region Properties

    /// <summary>
    /// Set by the framework after construction; it is used only from the click handler.
    /// </summary>
    [Inject]
    private IJSRuntime Runtime { get; set; }

    /// <summary>
    /// Typed on HomePageResources, so keys resolve against the same resource set the home feature
    /// cards use.
    /// </summary>
    [Inject]
    private IStringLocalizer<HomePageResources> Loc { get; set; }

    #endregion
}
