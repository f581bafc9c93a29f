/*
 * Renders a download link to the Windows installer through HyperLink. The link uses LinkStyle, a
 * primary button by default, and shows the localized "Download" text. A Windows icon precedes the
 * text unless ShowOSIcon is false.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class WindowsDownloadButton : BaseComponent
{
	/// <summary>
	/// Holds the same installer location as StepsToStarBlock's Windows constant; the two are
	/// separate, so a change has to be made in both.
	/// </summary>
	private const string InstallerUrl = "https://downloads.example/app4/AppInstaller.exe";

	[Parameter] public LinkStyle LinkStyle { get; set; } = LinkStyle.PrimaryButton;
	[Parameter] public bool ShowOSIcon { get; set; } = true;

	[Inject] private IStringLocalizer<CommonResources> CommonLoc { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// This fragment becomes HyperLink's ChildContent. When ShowOSIcon is false, only the span
		// remains inside the row.
		RenderFragment buttonContent = content =>
		{
			content.OpenElement(4, "div");
			content.AddAttribute(5, "class", "row centered gap_1x");
			if (ShowOSIcon)
			{
				content.OpenComponent<Icon>(6);
				content.AddAttribute(7, "Class", "pixel-down");
				content.AddAttribute(8, "Value", Icons.Windows);
				content.CloseComponent();
			}
			content.OpenElement(9, "span");
			content.AddContent(10, CommonLoc["Download"].Value);
			content.CloseElement();
			content.CloseElement();
		};

		builder.OpenComponent<HyperLink>(0);
		builder.AddAttribute(1, "LinkStyle", LinkStyle);
		builder.AddAttribute(2, "Href", InstallerUrl);
		builder.AddAttribute(3, "ChildContent", buttonContent);
		builder.CloseComponent();
	}
}
