/*
 * FAQ section of the purchase page, with one injected localizer for shared common strings and one
 * for purchase-page strings.
 */
using calsalia.com.client.Resources;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Purchase;

public partial class PurchaseFaqs: BaseComponent
{
    [Inject] private IStringLocalizer<CommonResources> CommonLoc { get; set; } = null!;
    [Inject] private IStringLocalizer<PurchasePageResources> Loc { get; set; } = null!;
}
