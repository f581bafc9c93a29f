/*
 * Code-behind for a purchase button that takes a subscription limit from its parent and uses
 * common localized strings.
 */
using calsalia.com.client.Components.Common;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Purchase;

public partial class PurchaseButton : BaseComponent
{
    [Inject] private IStringLocalizer<CommonResources> Loc { get; set; } = null!;
    
    [Parameter] public SubscriptionLimit Limit { get; set; }
}
