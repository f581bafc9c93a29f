/*
 * Renders a download link to a fixed installer address, styled by the LinkStyle parameter and
 * optionally led by an operating-system icon. The defaults give a primary button with the icon
 * shown, so callers set parameters only to deviate from that.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Home;

public class MacOsDownloadButton : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HyperLink>(0);
        builder.AddAttribute(1, "LinkStyle", LinkStyle);
        builder.AddAttribute(2, "Href", "https://downloads.example/installers/Installer.dmg");
        builder.AddAttribute(3, "Class", "home_download-button");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(5, "div");
            content.AddAttribute(6, "class", "row centered gap_1x");
            // When ShowOSIcon is false, frames 7 to 9 are skipped but keep their fixed numbers, so
            // the diff sees only the icon removed and leaves the span untouched; with false, the
            // div holds just the "Download" span.
            if (ShowOSIcon)
            {
                content.OpenComponent<Icon>(7);
                content.AddAttribute(8, "Class", "pixel-down");
                content.AddAttribute(9, "Value", Icons.MacOS);
                content.CloseComponent();
            }
            content.OpenElement(10, "span");
            content.AddContent(11, CommonLoc["Download"].Value);
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    #region Injects

    [Inject]
    private IStringLocalizer<CommonResources> CommonLoc { get; set; }

    #endregion


    #region Parameters

    [Parameter]
    public LinkStyle LinkStyle { get; set; } = LinkStyle.PrimaryButton;

    [Parameter]
    public bool ShowOSIcon { get; set; } = true;
    #endregion
}
