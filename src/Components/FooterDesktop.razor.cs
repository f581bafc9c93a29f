using calsalia.com.client.Components.Common;
using calsalia.com.client.Pages.Home;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;
using System;

namespace calsalia.com.client.Components
{
    public class FooterDesktop : BaseComponent
    {
        [CascadingParameter]
        public App App { get; set; }

        [Inject]
        private IStringLocalizer<CommonResources> CommonLoc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "footer column gap_4x ");

            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "row gap_4x space-between top-aligned");

            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "column left-aligned gap_2x");
            __builder.OpenComponent<Logo>(6);
            __builder.CloseComponent();
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "column");
            __builder.OpenElement(10, "span");
            __builder.AddAttribute(11, "class", "priority_low");
            // Inserted as raw markup, so the © sign and the trailing spaces go out unencoded
            // before the year.
            __builder.AddMarkupContent(12, "© CalsaLia Software Ltd.,  ");
            // The year is read from the clock of the machine doing the rendering each time this
            // renders, so it is never a fixed value.
            __builder.AddContent(13, DateTime.Now.Year);
            __builder.CloseElement();
            __builder.OpenElement(15, "span");
            __builder.AddAttribute(16, "class", "priority_low");
            __builder.AddContent(17, (string)CommonLoc["All rights reserved."]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", "row gap_8x");

            __builder.OpenElement(21, "div");
            __builder.AddAttribute(22, "class", "column left-aligned gap_2x");
            __builder.OpenElement(23, "span");
            __builder.AddAttribute(24, "class", "bold");
            __builder.AddContent(25, (string)CommonLoc["Download"]);
            __builder.CloseElement();
            // Both installer buttons are always shown here, whatever the detected OS, unlike
            // DownloadButton, which picks one.
            __builder.OpenComponent<WindowsDownloadButton>(27);
            __builder.AddAttribute(28, "LinkStyle", LinkStyle.SecondaryButton);
            __builder.CloseComponent();
            __builder.OpenComponent<MacOsDownloadButton>(30);
            __builder.AddAttribute(31, "LinkStyle", LinkStyle.SecondaryButton);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(33, "div");
            __builder.AddAttribute(34, "class", "column gap_2x");
            __builder.OpenElement(35, "span");
            __builder.AddAttribute(36, "class", "bold");
            __builder.AddContent(37, (string)CommonLoc["Support"]);
            __builder.CloseElement();
            __builder.OpenElement(39, "div");
            __builder.AddAttribute(40, "class", "column gap_2x");

            __builder.OpenComponent<NavLink>(41);
            __builder.AddAttribute(42, "Class", "footer__nav-link nav-link");
            // Each support link is built from a page type and App.Language, so links stay within
            // the current language's site; NavLink marks the one matching the current URL as
            // active.
            __builder.AddAttribute(43, "href", NavigationHelper.GetRootUrl(PageType.Help, App.Language));
            __builder.AddAttribute(44, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(45, (string)CommonLoc["Manual"]);
            }));
            __builder.CloseComponent();

            __builder.OpenComponent<NavLink>(47);
            __builder.AddAttribute(48, "Class", "footer__nav-link nav-link");
            __builder.AddAttribute(49, "href", NavigationHelper.GetRootUrl(PageType.Blog, App.Language));
            __builder.AddAttribute(50, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(51, (string)CommonLoc["Blog"]);
            }));
            __builder.CloseComponent();

            __builder.OpenComponent<NavLink>(53);
            __builder.AddAttribute(54, "Class", "footer__nav-link nav-link");
            __builder.AddAttribute(55, "href", NavigationHelper.GetRootUrl(PageType.AboutUs, App.Language));
            __builder.AddAttribute(56, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(57, (string)CommonLoc["Contacts"]);
            }));
            __builder.CloseComponent();

            // The forum link is added only for English; in other languages the Support column ends
            // at Contacts.
            if (App.Language == Language.English)
            {
                __builder.OpenComponent<NavLink>(58);
                __builder.AddAttribute(59, "Class", "nav-link footer__nav-link");
                __builder.AddAttribute(60, "href", "https://forumserver.twoplustwo.com/301/calsalia/");
                __builder.AddAttribute(61, "ChildContent", (RenderFragment)(linkBuilder =>
                {
                    linkBuilder.AddContent(62, (string)CommonLoc["Forum"]);
                }));
                __builder.CloseComponent();
            }
            // Closes the link list, then the Support column.
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.OpenElement(64, "div");
            __builder.AddAttribute(65, "class", "column gap_2x");
            // The empty span takes the heading slot that the other columns fill with a bold label,
            // keeping the social icons level with their links.
            __builder.AddMarkupContent(66, "<span></span>");
            __builder.OpenComponent<SocialNetworks>(67);
            __builder.AddAttribute(68, "Class", "column gap_2x");
            __builder.CloseComponent();
            __builder.CloseElement();

            // Closes the row of link columns and then the top row, before the separator.
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.AddMarkupContent(69, "<div class=\"separator\"></div>");

            // Bottom row: agreement links on one side and payment logos on the other, spread apart
            // by space-between.
            __builder.OpenElement(70, "div");
            __builder.AddAttribute(71, "class", "row centered space-between gap_4x");
            __builder.OpenComponent<Agreements>(72);
            __builder.AddAttribute(73, "HyperLinkClass", "priority_low");
            __builder.AddAttribute(74, "Class", "row gap_2x wrap");
            __builder.CloseComponent();
            __builder.OpenComponent<PaymentSystemLogos>(76);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.CloseElement();
        }
    }
}
