/*
 * Builds the text for the subscription checkout page from the cascading App's locator, which must
 * be a SubscriptionCheckoutLocator. Every property is recomputed on each read, so App must be
 * cascaded before any of them is used.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Resources;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace calsalia.com.client.Pages;

[Page(PageType.SubscriptionCheckout)]
public partial class SubscriptionCheckoutPage : BaseComponent
{
    [CascadingParameter]
    public App App { get; set; } = null!;

    public SubscriptionInvoice Model => PurchaseDialogHelper.GetSubscriptionInvoice(Locator, App);

    public SubscriptionCheckoutLocator Locator => App.Locator.VerifyType<SubscriptionCheckoutLocator>();

    public SubscriptionLimit Limit => Locator.Limit;

    public PaymentSystem PaymentSystem => Locator.PaymentSystem;
    
    public IPurchaseTimeSpan TimeSpan => Locator.TimeSpan;
    public Currency Currency => Locator.Currency;

    [Inject]
    private IStringLocalizer<SubscriptionCheckoutPageResources> Loc { get; set; } = null!;

    /// <summary>
    /// The percentage is appended, as "label, N%", only when the rounded fee is above zero;
    /// otherwise the localized label is returned alone.
    /// </summary>
    public string GetFeeDescription(string description, Fee fee)
    {
        if (Numbers.Rounded(fee.PercentFee, 2) > 0)
            return $"{Loc[description]}, {Numbers.Rounded(fee.PercentFee, 2)}%";
        return Loc[description];
    }
    
    public string PeriodDescription
    {
        get
        {
            if (TimeSpan is YearlyPurchaseTimeSpan)
                return Loc["1 year of subscription"]!;
            // Any time span that is not yearly is handled as monthly; for example, Months = 3
            // gives "3 " followed by the localized "months of subscription".
            var months = TimeSpan.VerifyType<MonthlyPurchaseTimeSpan>().Months;
            
            if (months == 1)
                return Loc["1 month of subscription"]!;
            
            return months + " "+Loc["months of subscription"];
        }
    }
}
