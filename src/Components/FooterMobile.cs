using calsalia.com.client.Pages.Home;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components
{
    /// <summary>
    /// The footer of narrow screens: the same parts as FooterDesktop, one under the other.
    /// </summary>
    public class FooterMobile : BaseComponent
    {
        /// <summary>
        /// Each footer link reads App.Language with no null check, so the footer has to sit under
        /// the App's cascade.
        /// </summary>
        [CascadingParameter]
        public App App { get; set; }

        /// <summary>
        /// Supplies the visible link texts and the rights phrase. The strings shown in the code are
        /// resource keys, not the final text.
        /// </summary>
        [Inject]
        private IStringLocalizer<CommonResources> CommonLoc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "footer footer_mobile column gap_4x centered");
            __builder.OpenComponent<Logo>(2);
            __builder.CloseComponent();

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "column centered gap_2x");
            // Both download buttons get the secondary button link style here.
            __builder.OpenComponent<WindowsDownloadButton>(5);
            __builder.AddAttribute(6, "LinkStyle", Common.LinkStyle.SecondaryButton);
            __builder.CloseComponent();
            __builder.OpenComponent<MacOsDownloadButton>(7);
            __builder.AddAttribute(8, "LinkStyle", Common.LinkStyle.SecondaryButton);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "column centered gap_2x");
            // Each pair holds the target page and the resource key of its label. For example,
            // (PageType.Blog, "Blog") links to the blog root in the current language and is
            // labelled with the localized "Blog".
            foreach (var (pageType, name) in new[] { (PageType.Help, "Manual"), (PageType.Blog, "Blog"), (PageType.AboutUs, "Contacts") })
            {
                __builder.OpenComponent<NavLink>(11);
                __builder.AddAttribute(12, "Class", "footer__nav-link nav-link");
                __builder.AddAttribute(13, "href", NavigationHelper.GetRootUrl(pageType, App.Language));
                // The localizer's indexer returns a LocalizedString; the cast to string takes its
                // text.
                __builder.AddAttribute(14, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(15, (string)CommonLoc[name])));
                __builder.CloseComponent();
            }
            __builder.CloseElement();

            __builder.OpenComponent<SocialNetworks>(16);
            __builder.AddAttribute(17, "Class", "column centered gap_2x");
            __builder.CloseComponent();
            __builder.OpenComponent<Agreements>(18);
            // HyperLinkClass gives the agreement links the low-priority look. Class sets the
            // layout of their container.
            __builder.AddAttribute(19, "HyperLinkClass", "priority_low");
            __builder.AddAttribute(20, "Class", "column centered gap_2x");
            __builder.CloseComponent();
            __builder.OpenComponent<PaymentSystemLogos>(21);
            __builder.CloseComponent();

            __builder.OpenElement(22, "span");
            __builder.AddAttribute(23, "class", "priority_low");
            // The year comes from the clock of the machine that renders, so it changes with that
            // clock rather than being fixed in the markup.
            __builder.AddContent(24, $"© CalsaLia Software Ltd., {DateTime.Now.Year} {CommonLoc["All rights reserved."]}");
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
