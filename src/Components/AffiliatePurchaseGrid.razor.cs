/*
 * Shows a caller-supplied list of affiliated purchases in an AutoDataGrid, with seven localized
 * columns that each name an AffiliatedPurchase property.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components;

public class AffiliatePurchaseGrid: BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<AutoDataGrid<AffiliatedPurchase>>(0);
        __builder.AddAttribute(1, "Items", Purchases);
        __builder.AddAttribute(2, "Class", "stretch-to-container-boundaries");
        // GetColumns is an iterator, so each render builds new column objects, and ToList hands
        // the grid a materialized list.
        __builder.AddAttribute(3, "Columns", GetColumns().ToList());
        __builder.CloseComponent();
    }
    
    [Parameter]
    public IEnumerable<AffiliatedPurchase> Purchases { get; set; }

    public IEnumerable<IDataGridColumn> GetColumns()
    {
        yield return new DataGridColumn(Loc["User"], nameof(AffiliatedPurchase.TargetUserEmail));
        yield return new DataGridColumn(Loc["Date"], nameof(AffiliatedPurchase.Date));
        yield return new DataGridColumn(Loc["Limit"], nameof(AffiliatedPurchase.Limit));
        yield return new DataGridColumn(Loc["Promo Code"], nameof(AffiliatedPurchase.PromoCodeString));
        // Commission values use the amount column type, and their header gets a dollar suffix. The
        // refunded and payout flags use the boolean column type.
        yield return new DataGridAmountColumn(Loc["Comission"] + ", $", nameof(AffiliatedPurchase.Comission));
        yield return new DataGridBoolColumn(Loc["Refunded"], nameof(AffiliatedPurchase.IsRefunded));
        yield return new DataGridBoolColumn(Loc["Payouted"], nameof(AffiliatedPurchase.IsPayouted));
    }

    /// <summary>
    /// Column headers are looked up in AffiliateDashboardView's resources, not in this component's.
    /// </summary>
    [Inject] private IStringLocalizer<AffiliateDashboardView> Loc { get; set; }

}
