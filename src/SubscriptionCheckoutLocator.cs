
/*
 * Carries the options that locate a subscription checkout page: limit, payment system, purchase
 * time span and currency, all fixed at construction.
 */
namespace calsalia.com.client;

/// <summary>
/// The attribute ties this locator to the subscription checkout page type.
/// </summary>
[Page(PageType.SubscriptionCheckout)]
public class SubscriptionCheckoutLocator : ILocator
{
    public SubscriptionCheckoutLocator(SubscriptionLimit limit, PaymentSystem paymentSystem, IPurchaseTimeSpan timeSpan, Currency currency)
    {
        Limit = limit;
        PaymentSystem = paymentSystem;
        TimeSpan = timeSpan;
        Currency = currency;
    }

    public SubscriptionLimit Limit { get; }
    public PaymentSystem PaymentSystem { get; }
    public IPurchaseTimeSpan TimeSpan { get; }
    public Currency Currency { get; }
}
