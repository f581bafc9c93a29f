/*
 * Describes one purchase credited to an affiliate: commission, currency and its USD ratio, buyer
 * email, date, limit, promo code, and payout and refund flags. All values are fixed at
 * construction. IHasId is met by exposing SubscriptionPaymentId as Id.
 */
using calsalia.com.client;

public class AffiliatedPurchase : IHasId
{
    public int SubscriptionPaymentId { get; }
    /// <summary>
    /// In dollars
    /// </summary>
    public decimal Comission { get; }
    public bool IsPayouted { get; }
    public Currency Currency { get; }
    /// <summary>
    /// Stored as double, unlike the decimal Comission, so combining the two needs an explicit
    /// conversion.
    /// </summary>
    public double CurrencyToUsdRatio { get; }
    public string TargetUserEmail { get; }
    public DateTime Date { get; }
    public SubscriptionLimit Limit { get; }
    public string PromoCodeString { get; }
    public bool IsRefunded { get; }

    public AffiliatedPurchase(
        int subscriptionPaymentId,
        decimal comission,
        bool isPayouted,
        Currency currency,
        double currencyToUsdRatio,
        string targetUserEmail,
        DateTime date,
        SubscriptionLimit limit,
        string promoCodeString,
        bool isRefunded)
    {
        SubscriptionPaymentId = subscriptionPaymentId;
        Comission = comission;
        IsPayouted = isPayouted;
        Currency = currency;
        CurrencyToUsdRatio = currencyToUsdRatio;
        TargetUserEmail = targetUserEmail;
        Date = date;
        Limit = limit;
        PromoCodeString = promoCodeString;
        IsRefunded = isRefunded;
    }

    /// <summary>
    /// No separate id is kept, so two purchases built with the same subscription payment id share
    /// one Id.
    /// </summary>
    public int Id => SubscriptionPaymentId;
}
