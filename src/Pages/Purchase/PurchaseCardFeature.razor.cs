/*
 * Code-behind for one feature row on a purchase card. The parent passes a required description, an
 * optional help link and optional child content, and purchase-page strings are injected.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Resources;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Purchase;

public partial class PurchaseCardFeature: BaseComponent
{
    [Inject] private IStringLocalizer<PurchasePageResources> Loc { get; set; } = null!;

    [Parameter] public string Description { get; set; } = null!;
    [Parameter] public string? HelpLink { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
}
