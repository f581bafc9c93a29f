using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages
{
    /// <summary>
    /// Shown for an address that maps to no page.
    /// </summary>
    [Page(PageType.NotFound)]
    public class NotFoundPage : BaseComponent
    {
        [Inject]
        private IStringLocalizer<CommonResources> Loc { get; set; }

        [CascadingParameter]
        public App App { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "not-found-page landing-block column centered gap_2x");
            builder.OpenElement(2, "h1");
            builder.AddContent(3, Loc["Page not found"]);
            builder.CloseElement();
            builder.OpenComponent<Components.Common.HyperLink>(4);
            // A plain address: the app may already be on the home page while the address is unknown.
            builder.AddAttribute(5, "Href", NavigationHelper.GetRootUrl(PageType.Home, App.Language));
            builder.AddAttribute(6, "LinkStyle", Components.Common.LinkStyle.Primary);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(link => link.AddContent(8, Loc["Home"])));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
