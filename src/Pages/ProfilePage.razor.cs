/*
 * Backs the profile page by reading the current user's subscription from the cascading App and
 * letting the user copy its serial key to the clipboard, with a toast to confirm.
 */
using GraphQL;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace calsalia.com.client.Pages;

[Page(PageType.Profile)]
public partial class ProfilePage : BaseComponent
{
    [CascadingParameter]
    public App App { get; set; }

    /// <summary>
    /// Evaluated on every read, so it always reflects App's current subscription; it may be null.
    /// </summary>
    public Subscription? Subscription => App.GetCurrentUserSubscription();
    [Parameter]
    public BindPackageForm Model { get; set; }

    public LocalToast CopiedToast {get; set;}

    private async Task OnCopyClick()
    {
        // Requires a subscription to exist, because the null-forgiving operator skips any check.
        await JSRuntimeHelper.CopyToClipboard(Subscription!.SerialKey, Runtime);
        // Runs only after the clipboard call completes, so if that call throws, no toast appears.
        CopiedToast.Show("Copied!");
    }
    [Inject]
    private IJSRuntime Runtime { get; set; } = null!;
    [Inject]
    private IStringLocalizer<ProfilePageResources> Loc { get; set; } = null!;
}
