/*
 * Renders the home page "steps" block. It shows a heading, a caption and a DownloadButton,
 * followed by three numbered steps. The steps are laid out twice: as two columns in a container
 * classed tablet-or-mobile, and as three columns in one classed laptop-or-wider. AddStep wraps
 * each step's content in a HomeStep. Step 1's content comes from DownloadStep and steps 2 and 3
 * from StepDescription. Installer links come from AddInstallerLink, either inline on one line or
 * on one line per platform through AddPlatformLine.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class StepsToStarBlock : BaseComponent
{
	/// <summary>
	/// Installer locations, shared by both layouts through DownloadStep.
	/// </summary>
	private const string WindowsInstallerUrl = "https://downloads.example/app4/AppInstaller.exe";
	private const string MacInstallerUrl = "https://downloads.example/app4/App-Installer.dmg";

	/// <summary>
	/// Raw markup inserted with AddMarkupContent. Both arrows use the same image and differ only by
	/// CSS class.
	/// </summary>
	private const string FirstArrowImage = "<img class=\"home-steps-block__arrow-1-to-2\" src=\"./images/home/HomeStepsArrow.png\">";
	private const string SecondArrowImage = "<img class=\"home-steps-block__arrow-2-to-3\" src=\"./images/home/HomeStepsArrow.png\">";
	private const string IllustrationImage = "<img class=\"home-steps-block__illustration\" src=\"./images/home/shark.png\">";

	[Inject] private IStringLocalizer<HomePageResources> Loc { get; set; }
	[Inject] private IStringLocalizer<CommonResources> CommonLoc { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "home-steps-block column gap_4x centered laptop-row");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "column gap_2x centered centered-text laptop-left-aligned laptop-text-left-aligned ");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, Loc["Step up your game with CalsaLia HUD right now"].Value);
		builder.CloseElement();
		builder.OpenElement(6, "span");
		builder.AddAttribute(7, "class", "caption");
		builder.AddContent(8, Loc["Base version is free of charge for all stakes"].Value);
		builder.CloseElement();
		builder.OpenComponent<DownloadButton>(9);
		builder.CloseComponent();
		builder.CloseElement();

		builder.OpenElement(10, "div");
		builder.AddAttribute(11, "class", "home-steps-block__steps-container tablet-or-mobile");
		builder.OpenElement(12, "div");
		builder.AddAttribute(13, "class", "row gap_2x ");
		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "column gap_2x left-aligned");
		// A z-index of 10 against its neighbour's 1 makes this column paint above the other where
		// they overlap.
		builder.AddAttribute(16, "style", "z-index: 10;");
		// In the narrow layout, steps 1 and 3 share the first column, and step 2 goes in the
		// second with the second arrow and the illustration.
		AddStep(builder, 17, 1, DownloadStep(singleLine: true));
		builder.AddMarkupContent(18, FirstArrowImage);
		AddStep(builder, 19, 3, StepDescription(Loc["Start using stats in the HUD immediately"].Value));
		builder.CloseElement();
		builder.OpenElement(20, "div");
		builder.AddAttribute(21, "class", "column gap_2x left-aligned");
		builder.AddAttribute(22, "style", "z-index: 1;");
		AddStep(builder, 23, 2, StepDescription(Loc["Launch your favorite poker room"].Value));
		builder.AddMarkupContent(24, SecondArrowImage);
		builder.AddMarkupContent(25, IllustrationImage);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// Sequence literals only need to be unique and fixed for their position in this method, so
		// the jump to 30 does not matter.
		builder.OpenElement(30, "div");
		builder.AddAttribute(31, "class", "home-steps-block__steps-container laptop-or-wider");
		builder.OpenElement(32, "div");
		builder.AddAttribute(33, "class", "row gap_2x ");
		builder.OpenElement(34, "div");
		builder.AddAttribute(35, "class", "column gap_2x left-aligned");
		// The wide layout gives each step its own column, and its download step puts each platform
		// on a separate line.
		AddStep(builder, 36, 1, DownloadStep(singleLine: false));
		builder.AddMarkupContent(37, FirstArrowImage);
		builder.CloseElement();
		builder.OpenElement(38, "div");
		builder.AddAttribute(39, "class", "column gap_2x left-aligned");
		builder.AddAttribute(40, "style", "z-index: 1;");
		builder.AddMarkupContent(41, SecondArrowImage);
		AddStep(builder, 42, 2, StepDescription(Loc["Launch your favorite poker app"].Value));
		builder.CloseElement();
		builder.OpenElement(43, "div");
		builder.AddAttribute(44, "class", "column gap_2x left-aligned");
		builder.AddAttribute(45, "style", "z-index: 10;");
		builder.AddMarkupContent(46, IllustrationImage);
		AddStep(builder, 47, 3, StepDescription(Loc["Start playing with HUD immediately"].Value));
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}

	/// <summary>
	/// The region gives the HomeStep its own sequence space, so its inner numbers 0 to 2 cannot
	/// clash with the caller's. Each call only needs a distinct outer sequence, such as 17, 19 and
	/// 23.
	/// </summary>
	private static void AddStep(RenderTreeBuilder builder, int sequence, int stepNumber, RenderFragment content)
	{
		builder.OpenRegion(sequence);
		builder.OpenComponent<HomeStep>(0);
		builder.AddAttribute(1, "StepNumber", stepNumber);
		builder.AddAttribute(2, "ChildContent", content);
		builder.CloseComponent();
		builder.CloseRegion();
	}

	/// <summary>
	/// Returns a fragment that captures text; nothing is emitted until the fragment is invoked.
	/// </summary>
	private static RenderFragment StepDescription(string text) => builder =>
	{
		builder.OpenElement(0, "span");
		builder.AddAttribute(1, "class", "home-steps-block__step-description");
		builder.AddContent(2, text);
		builder.CloseElement();
	};

	/// <summary>
	/// Unlike StepDescription, this is an instance method because it reads the localizers. With
	/// singleLine true it renders the localized "For", then Windows, " or ", Mac in one div. With
	/// false it renders one "For" line per platform.
	/// </summary>
	private RenderFragment DownloadStep(bool singleLine) => builder =>
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "column gap_1x");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "home-steps-block__step-description");
		builder.AddContent(4, Loc["Download CalsaLia"].Value);
		builder.CloseElement();
		// The two branches use different sequence numbers (5 to 11 and 12 to 13), so diffing never
		// matches frames of one shape against the other.
		if (singleLine)
		{
			builder.OpenElement(5, "div");
			builder.AddAttribute(6, "class", "home-steps-block__step-description");
			builder.AddContent(7, CommonLoc["For"].Value);
			builder.AddContent(8, " ");
			AddInstallerLink(builder, 9, WindowsInstallerUrl, "Windows");
			builder.AddContent(10, " or ");
			AddInstallerLink(builder, 11, MacInstallerUrl, "Mac");
			builder.CloseElement();
		}
		else
		{
			AddPlatformLine(builder, 12, WindowsInstallerUrl, "Windows");
			AddPlatformLine(builder, 13, MacInstallerUrl, "Mac");
		}
		builder.CloseElement();
	};

	/// <summary>
	/// The region lets both calls reuse inner numbers 0 to 4; DownloadStep passes distinct outer
	/// sequences 12 and 13.
	/// </summary>
	private void AddPlatformLine(RenderTreeBuilder builder, int sequence, string href, string platform)
	{
		builder.OpenRegion(sequence);
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "home-steps-block__step-description");
		builder.AddContent(2, CommonLoc["For"].Value);
		builder.AddContent(3, " ");
		AddInstallerLink(builder, 4, href, platform);
		builder.CloseElement();
		builder.CloseRegion();
	}

	/// <summary>
	/// The region isolates the HyperLink's sequence numbers, so two links can sit side by side in
	/// one element at outer sequences 9 and 11. The link-text fragment captures platform.
	/// </summary>
	private static void AddInstallerLink(RenderTreeBuilder builder, int sequence, string href, string platform)
	{
		RenderFragment linkText = content => content.AddContent(0, platform);

		builder.OpenRegion(sequence);
		builder.OpenComponent<HyperLink>(0);
		builder.AddAttribute(1, "Href", href);
		builder.AddAttribute(2, "LinkStyle", LinkStyle.Primary);
		builder.AddAttribute(3, "ChildContent", linkText);
		builder.CloseComponent();
		builder.CloseRegion();
	}
}
