/*
 * Renders the error page: a localized heading, the message carried by the current ErrorLocation,
 * and a primary link to the home page in the app's current language.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages
{
    /// <summary>
    /// Shown for an ErrorLocation: the message of what failed.
    /// </summary>
    [Page(PageType.Error)]
    public class ErrorPage : BaseComponent
    {
        [Inject]
        private IStringLocalizer<CommonResources> Loc { get; set; }

        [CascadingParameter]
        public App App { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "error-page landing-block column centered gap_2x");
            builder.OpenElement(2, "h1");
            builder.AddContent(3, Loc["Error"]);
            builder.CloseElement();
            builder.OpenElement(4, "p");
            // The current locator is taken as an ErrorLocation, and its Message is shown as the
            // paragraph text.
            builder.AddContent(5, App.Locator.VerifyType<ErrorLocation>().Message);
            builder.CloseElement();
            builder.OpenComponent<Components.Common.HyperLink>(6);
            // Uses a plain Href built from the language rather than a Locator, so the link points
            // at the home page's root URL.
            builder.AddAttribute(7, "Href", NavigationHelper.GetRootUrl(PageType.Home, App.Language));
            builder.AddAttribute(8, "LinkStyle", Components.Common.LinkStyle.Primary);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(link => link.AddContent(10, Loc["Home"])));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
