
/*
 * Renders one page of an affiliate's purchases inside a card, with a pager above a grid. It keeps
 * no page state of its own: the parent supplies PageIndex and the PagedCollection. Page changes
 * from the pager are forwarded unchanged to OnSelectedPageIndexChanged, so the view moves only
 * when the parent passes a new PageIndex back. The grid is shown only once the collection reports
 * the selected page as resolved.
 */
namespace calsalia.com.client.Components
{
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.ComponentModel.DataAnnotations;
    using System.Linq.Expressions;
    using Microsoft.JSInterop;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using Microsoft.AspNetCore.Authorization;
    using calsalia.com.client.Components.Common;
    using calsalia.com.client;
    using calsalia.com.client.Components;
    using calsalia.com.client.Pages;
    using calsalia.com.client.Pages.Admin;

    public partial class AffiliatedPurchasesView : BaseComponent
    {

        /// <summary>
        /// Keys resolve against AffiliateDashboardView's resources, not this component's own.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private Microsoft.Extensions.Localization.IStringLocalizer<AffiliateDashboardView> Loc { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
// The caller's Class value is spliced between the fixed classes; if it is null, the result just
// contains a double space.
__builder.AddAttribute(1, "class", "card " + (
          Class

) + " column gap_2x ");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "column tablet-centered space-between gap_2x tablet-row");
            __builder.OpenElement(4, "h3");
            __builder.AddContent(5, 
                     Loc["Subscription Purchases"]

            );
            __builder.CloseElement();
            __builder.AddMarkupContent(6, "\r\n        ");
            __builder.OpenComponent<calsalia.com.client.Components.PaginationView>(7);
            __builder.AddAttribute(8, "SelectedPageIndex", PageIndex);
            // The pager reads the collection's own PageCount, not the PageCount property defined
            // below.
            __builder.AddAttribute(9, "PageCount", Purchases.PageCount);
            // The callback is passed through as-is, so the parent decides whether and how the page
            // actually changes.
            __builder.AddAttribute(10, "OnSelectedPageIndexChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, 
                                                                                                                       OnSelectedPageIndexChanged

            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\r\n    ");
            __builder.OpenComponent<calsalia.com.client.Components.Loader>(12);
            __builder.AddAttribute(13, "IsLoading", !IsPageResolved);
            __builder.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                 // This inner check keeps GetPageItems from being called for a page that has not
                 // been resolved.
                 if (IsPageResolved)
                {

                __builder2.OpenComponent<calsalia.com.client.Components.AffiliatePurchaseGrid>(15);
                __builder2.AddAttribute(16, "Purchases", (System.Collections.Generic.IEnumerable<global::AffiliatedPurchase>)(
                                               Purchases.GetPageItems(PageIndex)

                ));
                __builder2.CloseComponent();
                }

            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
       
    [Parameter]
    public int PageIndex { get; set; }

    [Parameter]
    public PagedCollection<AffiliatedPurchase> Purchases { get; set; } = default!;

    [Parameter]
    public EventCallback<int> OnSelectedPageIndexChanged { get; set; }

    /// <summary>
    /// Derived from the total collection size with a fixed page size of App.PageSize items.
    /// </summary>
    public int PageCount => PaginationHelper.GetPageCount(Purchases.CollectionSize, App.PageSize);

    public bool IsPageResolved => Purchases.IsPageResolved(PageIndex);

    /// <summary>
    /// Yields seven columns lazily, in display order. Each column pairs a localized header with a
    /// property name taken through nameof, so renaming a property on AffiliatedPurchase keeps the
    /// binding in step. The commission column gets a ", $" header suffix and an amount column type,
    /// and the refund and payout flags use bool columns.
    /// </summary>
    public IEnumerable<IDataGridColumn> GetColumns()
    {
        yield return new DataGridColumn(Loc["User"], nameof(AffiliatedPurchase.TargetUserEmail));
        yield return new DataGridColumn(Loc["Date"], nameof(AffiliatedPurchase.Date));
        yield return new DataGridColumn(Loc["Limit"], nameof(AffiliatedPurchase.Limit));
        yield return new DataGridColumn(Loc["Promo Code"], nameof(AffiliatedPurchase.PromoCodeString));
        yield return new DataGridAmountColumn(Loc["Comission"] + ", $", nameof(AffiliatedPurchase.Comission));
        yield return new DataGridBoolColumn(Loc["Refunded"], nameof(AffiliatedPurchase.IsRefunded));
        yield return new DataGridBoolColumn(Loc["Payouted"], nameof(AffiliatedPurchase.IsPayouted));
    }

    }
}
