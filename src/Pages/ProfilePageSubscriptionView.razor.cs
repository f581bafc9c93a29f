/*
 * Shows a subscription supplied by the parent component, with its remaining days as a whole
 * number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages;

public partial class ProfilePageSubscriptionView : BaseComponent
{
    [Parameter]
    public Subscription Subscription { get; set; }
    /// <summary>
    /// Recomputed on each read from Subscription.DaysLeft through Numbers.RoundedToInt.
    /// </summary>
    public int DaysLeft => Numbers.RoundedToInt(Subscription.DaysLeft);

    [Inject]
    private IStringLocalizer<ProfilePageResources> Loc { get; set; } = null!;
}
