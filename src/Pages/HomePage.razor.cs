/*
 * Builds the home landing page by writing its render tree by hand rather than through markup, with
 * every visible string passed through the injected localizer so the page follows the current
 * culture. BuildRenderTree lays out the sections top to bottom and delegates three jobs:
 * BuildHeadContent supplies the head meta tags, BuildDownloadBlock writes the OS-dependent
 * download buttons, and BuildCardColumn writes each column of feature cards. The two block helpers
 * restart their sequence numbers at zero. That only works because each runs inside its own
 * render-tree region, opened by the caller for the download block and by the helper itself for
 * card columns.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;
using calsalia.com.client.Pages.Home;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;

namespace calsalia.com.client.Pages
{
    [Page(PageType.Home)]
    public class HomePage : BaseComponent
    {
        /// <summary>
        /// Cascaded from above and read only when building the og:url meta tag, where its Language
        /// picks the localized absolute address of this page.
        /// </summary>
        [CascadingParameter]
        public App App { get; set; }

        /// <summary>
        /// Cascaded value that picks which installer gets the main download button and which is
        /// offered as the secondary link.
        /// </summary>
        [CascadingParameter]
        public CurrentOS CurrentOS { get; set; }

        /// <summary>
        /// Expression-bodied, so each read builds a fresh array and looks up every name again,
        /// which keeps the list in step with the current culture on each render. Array order is
        /// display order.
        /// </summary>
        public string[] SupportedGames => new string[]
        {
            Loc["Texas Hold'em"],
            Loc["6+ Hold'em (Short Deck)"],
            Loc["Omaha"],
            Loc["Omaha 5 Cards"],
        };

        /// <summary>
        /// Typed localizer whose keys are the English texts themselves; by the usual
        /// IStringLocalizer behaviour, .Value falls back to the key when no translation exists.
        /// </summary>
        [Inject]
        private IStringLocalizer<HomePageResources> Loc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers here only need to stay fixed per source position so the diff can
            // match frames between renders; numbers inside each ChildContent lambda belong to that
            // fragment's own output.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
                title.AddContent(2, Loc["CalsaLia - poker HUD software for professionals"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<HeadContent>(3);
            // Passed as a method group, so the head tags are built by BuildHeadContent when
            // HeadContent renders its child content.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildHeadContent);
            builder.CloseComponent();

            // Hero block; it stays open through the download buttons and is closed together with
            // its focus-column just after the OS region.
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "landing-block");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "focus-column column centered gap_2x centered-text");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "column centered gap_1x");
            builder.OpenElement(11, "h1");
            builder.AddAttribute(12, "class", "home-page__h1");
            builder.AddContent(13, Loc["Poker HUD Software For Sharks"].Value);
            builder.CloseElement();
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "lead");
            builder.AddContent(16, Loc["Start using HUD and stats right now, no extra configuration is needed."].Value);
            builder.CloseElement();
            builder.CloseElement();

            // The region gives the helper's output its own sequence space, so BuildDownloadBlock's
            // numbers starting at 0 cannot clash with this method's numbers. Both branches write
            // the same frame shape, so a change of OS is diffed as attribute and text updates
            // rather than a rebuild.
            builder.OpenRegion(17);
            // Any value other than macOS, including the default of an unset cascade, gets the
            // Windows build as the main button; macOS gets the macOS build, with Windows offered
            // as the secondary link.
            if (CurrentOS == CurrentOS.WindowsOrOther)
            {
                // Windows layout uses gap_2x between the button and the link, while the macOS
                // branch below uses gap_1x.
                BuildDownloadBlock(builder, "column centered gap_2x", Icons.Windows,
                    "https://downloads.example/desktop/Installer.exe",
                    "https://downloads.example/desktop/Installer.dmg",
                    Loc["Version for MAC"].Value);
            }
            else
            {
                BuildDownloadBlock(builder, "column centered gap_1x", Icons.MacOS,
                    "https://downloads.example/desktop/Installer.dmg",
                    "https://downloads.example/desktop/Installer.exe",
                    Loc["Version for Windows"].Value);
            }
            builder.CloseRegion();

            // Closes the focus-column and then the landing-block that wrap the hero heading and
            // download buttons.
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<FantasyPokerView>(18);
            builder.AddAttribute(19, "Class", "home__fantasy-poker");
            builder.CloseComponent();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "home__supported-games-block");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "home__supported-games-container column gap_2x container centered laptop-row");
            builder.OpenElement(24, "span");
            builder.AddContent(25, Loc["Supported games"].Value);
            builder.AddContent(26, ":");
            builder.CloseElement();
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "column gap_2x home__supported-games-list");
            // Every iteration reuses the same sequence numbers with no @key, so rows are matched
            // by position. With the four current games, four identical rows are written, each
            // holding a primary checkmark followed by the game name.
            foreach (var game in SupportedGames)
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "row centered gap_1x");
                builder.OpenComponent<Checkmark>(31);
                builder.AddAttribute(32, "CheckmarkStyle", CheckmarkStyle.Primary);
                builder.CloseComponent();
                builder.OpenElement(33, "span");
                builder.AddContent(34, game);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Wrapper that stays open around every following section, from the screenshots down to
            // the support block, and is closed by the final CloseElement of this method.
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "home__under-the-landing");
            builder.OpenComponent<HomeScreenshotsBlock>(37);
            builder.CloseComponent();

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "home__reports-block landing-block");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "focus-column column gap_4x centered");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "column centered gap_2x");
            builder.OpenElement(44, "h2");
            builder.AddAttribute(45, "class", "centered-text");
            builder.AddContent(46, Loc["Taking You To The Edge With Powerful Reports"].Value);
            builder.CloseElement();
            builder.OpenElement(47, "lead");
            builder.AddAttribute(48, "class", "centered-text");
            builder.AddContent(49, Loc["Analyse and uncover leaks with our advanced reporting system."].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(50, "img");
            builder.AddAttribute(51, "class", "home__reports-image");
            builder.AddAttribute(52, "src", "./images/home/Reports.png");
            builder.AddAttribute(53, "alt", Loc["CalsaLia Reports"].Value);
            builder.CloseElement();
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "column gap_2x centered");
            builder.OpenElement(56, "span");
            builder.AddAttribute(57, "class", "centered-text");
            builder.AddContent(58, Loc["Designed for easy exploration."].Value);
            builder.CloseElement();
            builder.OpenElement(59, "span");
            builder.AddAttribute(60, "class", "centered-text");
            builder.AddContent(61, Loc["Analyse a range of poker spots. Compare stats side by side. Effortless note taking and visuals."].Value);
            builder.CloseElement();
            // Reports call-to-action; the locator string is handed to HelpLocator as is.
            builder.OpenComponent<HyperLink>(62);
            builder.AddAttribute(63, "LinkStyle", LinkStyle.Primary);
            builder.AddAttribute(64, "Locator", new HelpLocator("Features/reports"));
            builder.AddAttribute(65, "ChildContent", (RenderFragment)(link =>
                link.AddContent(66, Loc["More About Reports"].Value)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "home__rooms-block landing-block column centered centered-text gap_4x");
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "focus-column column centered gap_2x");
            builder.OpenElement(71, "h2");
            builder.AddAttribute(72, "class", "centered-text");
            builder.AddContent(73, Loc["Play on your favourite poker site"].Value);
            builder.CloseElement();
            builder.OpenElement(74, "lead");
            builder.AddAttribute(75, "class", "centered-text");
            builder.AddContent(76, Loc["CalsaLia supports all popular poker sites including desktop and mobile ones."].Value);
            builder.CloseElement();
            builder.CloseElement();
            // Rendered with no parameters, so its contents depend only on the component itself.
            builder.OpenComponent<SupportedRoomSpinner>(77);
            builder.CloseComponent();
            builder.OpenComponent<HyperLink>(78);
            builder.AddAttribute(79, "Locator", new HelpLocator("supported-rooms"));
            builder.AddAttribute(80, "LinkStyle", LinkStyle.Primary);
            builder.AddAttribute(81, "ChildContent", (RenderFragment)(link =>
                link.AddContent(82, Loc["Full List of Supported Sites"].Value)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "home__features-block landing-block");
            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "focus-column column gap_4x centered");
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "column gap_2x centered");
            builder.OpenElement(89, "h2");
            builder.AddAttribute(90, "class", "centered-text");
            builder.AddContent(91, Loc["Explore Our Unique Features"].Value);
            builder.CloseElement();
            builder.OpenElement(92, "lead");
            builder.AddAttribute(93, "class", "centered-text");
            builder.AddContent(94, Loc["Besides HUD and reports we've created dozens of features to improve your strategy."].Value);
            builder.CloseElement();
            builder.CloseElement();

            // All three card layouts are written on every render, and the mobile-only, tablet-only
            // and laptop-or-wider classes decide which one shows. Each layout holds the same six
            // cards in the same reading order. The single mobile column takes all six.
            BuildCardColumn(builder, 95, "column gap_1x mobile-only",
                typeof(SmartReportsCard), typeof(EVActionsCard), typeof(HudEditorCard),
                typeof(NoteHandCard), typeof(RangeResearchCard), typeof(DynamicHudCard));

            // Tablet layout splits the six cards into two columns of three: the first gets
            // SmartReports, EVActions and HudEditor, the second NoteHand, RangeResearch and
            // DynamicHud.
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "row gap_2x tablet-only");
            BuildCardColumn(builder, 98, "column gap_2x",
                typeof(SmartReportsCard), typeof(EVActionsCard), typeof(HudEditorCard));
            BuildCardColumn(builder, 99, "column gap_2x",
                typeof(NoteHandCard), typeof(RangeResearchCard), typeof(DynamicHudCard));
            builder.CloseElement();

            // Laptop layout uses three columns of two. Each BuildCardColumn call gets a distinct
            // outer sequence (102 to 104) because each opens a region at that number.
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "row gap_2x laptop-or-wider");
            BuildCardColumn(builder, 102, "column gap_2x",
                typeof(SmartReportsCard), typeof(EVActionsCard));
            BuildCardColumn(builder, 103, "column gap_2x",
                typeof(HudEditorCard), typeof(NoteHandCard));
            BuildCardColumn(builder, 104, "column gap_2x",
                typeof(RangeResearchCard), typeof(DynamicHudCard));
            builder.CloseElement();

            builder.OpenComponent<HyperLink>(105);
            // Uses the default help locator rather than a named page, unlike the reports and rooms
            // links above.
            builder.AddAttribute(106, "Locator", HelpLocator.Default);
            builder.AddAttribute(107, "LinkStyle", LinkStyle.Primary);
            builder.AddAttribute(108, "ChildContent", (RenderFragment)(link =>
                link.AddContent(109, Loc["Full List of Features"].Value)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // Performance section: a localized heading and lead, followed by the performance card
            // component.
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "landing-block performance-block");
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "focus-column column gap_4x");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "column gap_2x centered centered-text");
            builder.OpenElement(116, "h2");
            builder.AddContent(117, Loc["High Performance"].Value);
            builder.CloseElement();
            builder.OpenElement(118, "lead");
            builder.AddAttribute(119, "class", "centered-text");
            builder.AddContent(120, Loc["Days of slow imports, huge databases and delays are long gone"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenComponent<HomePerformanceCard>(121);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(122, "div");
            builder.AddAttribute(123, "class", "landing-block home__steps-block");
            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "focus-column");
            builder.OpenComponent<StepsToStarBlock>(126);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "landing-block ");
            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", "focus-column");
            builder.OpenComponent<HomeSupportBlock>(131);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the wrapper opened for the sections under the landing, leaving the builder
            // balanced when the method returns.
            builder.CloseElement();
        }

        /// <summary>
        /// Runs inside HeadContent's child fragment, so its sequence numbers start again at 0.
        /// Texts that need translation are written as elements with localized content attributes.
        /// The two fixed tags are written as raw markup in one call each, since they never change.
        /// </summary>
        private void BuildHeadContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "meta");
            builder.AddAttribute(1, "name", "description");
            builder.AddAttribute(2, "content", Loc["Everything you need to boost your poker strategy: HUD, reports, sessions, custom stats, hand replayer, leak finder, etc."].Value);
            builder.CloseElement();
            builder.AddMarkupContent(3, "<meta name=\"og:type\" content=\"website\">");
            builder.OpenElement(4, "meta");
            builder.AddAttribute(5, "name", "og:description");
            builder.AddAttribute(6, "content", Loc["Everything real pros need to improve their poker strategy: HUD, reports, sessions, custom stats, hand replayer, leak finder, etc."].Value);
            builder.CloseElement();
            builder.OpenElement(7, "meta");
            builder.AddAttribute(8, "name", "og:title");
            builder.AddAttribute(9, "content", Loc["CalsaLia - poker HUD software for professionals"].Value);
            builder.CloseElement();
            builder.OpenElement(10, "meta");
            builder.AddAttribute(11, "name", "og:url");
            // Resolves the home page's locator through NavigationHelper and turns it into an
            // absolute URL for App.Language, so each language version advertises its own address.
            builder.AddAttribute(12, "content", NavigationHelper.GetAbsoluteUrl(NavigationHelper.GetLocator(PageType.Home), App.Language));
            builder.CloseElement();
            builder.OpenElement(13, "meta");
            builder.AddAttribute(14, "name", "og:image");
            // Relative image path made absolute, as shared-link previews need a full URL rather
            // than one relative to the page.
            builder.AddAttribute(15, "content", NavigationHelper.ToAbsoluteUrl("images/fantasy-poker.png"));
            builder.CloseElement();
            builder.AddMarkupContent(16, "<meta name=\"og:image:type\" content=\"image/png\">");
        }

        /// <summary>
        /// Writes a primary download button that points at href, followed by a plain link to the
        /// other platform's installer labelled with otherText. It opens no region of its own, so
        /// callers must wrap it in one, as BuildRenderTree does, or its low sequence numbers would
        /// collide with theirs.
        /// </summary>
        private void BuildDownloadBlock(RenderTreeBuilder builder, string containerClass, Icons icon, string href, string otherHref, string otherText)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", containerClass);
            builder.OpenComponent<HyperLink>(2);
            builder.AddAttribute(3, "LinkStyle", LinkStyle.PrimaryButton);
            builder.AddAttribute(4, "Href", href);
            builder.AddAttribute(5, "Class", "home_download-button");
            // The lambda captures icon, so the button content is built later when HyperLink
            // renders its child content, using the icon chosen by the caller's branch.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(7, "div");
                content.AddAttribute(8, "class", "row centered gap_2x");
                content.OpenComponent<Icon>(9);
                content.AddAttribute(10, "Class", "pixel-down");
                content.AddAttribute(11, "Value", icon);
                content.CloseComponent();
                content.OpenElement(12, "div");
                content.AddAttribute(13, "class", "column");
                content.OpenElement(14, "span");
                content.AddContent(15, Loc["Download"].Value);
                content.CloseElement();
                content.OpenElement(16, "span");
                content.AddAttribute(17, "class", "caption priority_low");
                content.AddContent(18, Loc["Free BETA"].Value);
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
            // Secondary link carries no LinkStyle, unlike the primary button above; its text comes
            // from the caller already localized.
            builder.OpenComponent<HyperLink>(19);
            builder.AddAttribute(20, "Class", "priority_middle");
            builder.AddAttribute(21, "Href", otherHref);
            builder.AddAttribute(22, "ChildContent", (RenderFragment)(link => link.AddContent(23, otherText)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes one div with cssClass holding one component per entry in cards, in the order
        /// given. The types are opened with no parameters, so each card must render on its own.
        /// </summary>
        private static void BuildCardColumn(RenderTreeBuilder builder, int sequence, string cssClass, params Type[] cards)
        {
            // The region scopes the fixed inner numbers 0 to 2 to this call. That lets the same
            // helper be called many times from one parent, as long as each call passes a different
            // outer sequence.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            // Every card reuses sequence 2 and there is no key, so on re-render cards are matched
            // by position. A different type at the same position is replaced rather than updated.
            foreach (var card in cards)
            {
                builder.OpenComponent(2, card);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
