/*
 * Renders the affiliate dashboard page: a localized heading and description, then a Loader that
 * wraps AffiliateDashboardView as its child content. The Loader's IsLoading flag is the negation
 * of App.IsCurrentUserResolved. The page's loading state therefore follows the cascaded App and is
 * re-evaluated on each render.
 */
using calsalia.com.client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages
{
    [Page(PageType.AffiliateDashboard)]
    public class AffiliateDashboardPage : BaseComponent
    {
        /// <summary>
        /// Cascaded from the application root; the view is shown once the current user is loaded.
        /// </summary>
        [CascadingParameter] public App App { get; set; }

        [Inject]
        private IStringLocalizer<AffiliateDashboardPageResources> Loc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "landing-block focus-column column  gap_4x");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "column gap_2x");
            builder.OpenElement(4, "h2");
            builder.AddContent(5, Loc["Affiliate Dashboard"]);
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n        ");
            builder.OpenElement(7, "p");
            builder.AddContent(8, Loc["Track your affiliated entries and purchases, get your banners, links and more."]);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n    ");
            builder.OpenComponent<Loader>(11);
            // App must be cascaded from above. Without it, this line throws a
            // NullReferenceException during render.
            builder.AddAttribute(12, "IsLoading", !App.IsCurrentUserResolved);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(view =>
            {
                // Sequence 10 sits below the Loader's 11 without conflict, because this fragment
                // numbers its frames in its own builder scope.
                view.OpenComponent<AffiliateDashboardView>(10);
                view.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
