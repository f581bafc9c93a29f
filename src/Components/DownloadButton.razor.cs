using calsalia.com.client.Components.Common;
using calsalia.com.client.Pages.Home;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components
{

    /// <summary>
    /// Chooses the installer button for the cascaded CurrentOS; any value other than macOS,
    /// including the default, gets the Windows button.
    /// </summary>
    public class DownloadButton : BaseComponent
    {
        [Parameter]
        public LinkStyle LinkStyle { get; set; } =  LinkStyle.PrimaryButton;

        [Parameter]
        public bool ShowOSIcon { get; set; }

        [CascadingParameter]
        public CurrentOS CurrentOS { get; set; } 

        [Inject]
        private IStringLocalizer<CommonResources> CommonLoc { get; set; }
        /// <summary>
        /// Follows the same rule as the render: only macOS gets the .dmg, every other OS gets the
        /// .exe.
        /// </summary>
        public string DownloadLink 
        { 
            get
            {
                if(CurrentOS == CurrentOS.WindowsOrOther)
                    return "https://downloads.example/installer/Setup.exe";
                else
                    return "https://downloads.example/installer/Setup.dmg";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Distinct sequence numbers per branch make a change of OS swap the component rather
            // than reuse it.
            if (CurrentOS == CurrentOS.WindowsOrOther)
            {
                __builder.OpenComponent<WindowsDownloadButton>(0);
                __builder.AddAttribute(1, "LinkStyle", LinkStyle);
                __builder.AddAttribute(2, "ShowOSIcon", ShowOSIcon);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<MacOsDownloadButton>(3);
                __builder.AddAttribute(4, "LinkStyle", LinkStyle);
                __builder.AddAttribute(5, "ShowOSIcon", ShowOSIcon);
                __builder.CloseComponent();
            }
        }
    }
}
