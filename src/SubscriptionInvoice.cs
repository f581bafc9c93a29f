/*
 * Holds a priced subscription checkout: the chosen options, the base price with and without
 * discount, and the payment system and VAT fees. Both totals are recomputed on each read by
 * passing a base price and the two fees to PurchaseDialogHelper.GetAmountAfterFees.
 */
namespace calsalia.com.client;

public class SubscriptionInvoice
{
    public SubscriptionInvoice(
        SubscriptionLimit limit,
        PaymentSystem paymentSystem,
        Currency currency,
        IPurchaseTimeSpan timeSpan,
        decimal basePrice,
        decimal basePriceBeforeDiscount,
        Fee paymentSystemFee,
        Fee vatFee
    )
    {
        Limit = limit;
        PaymentSystem = paymentSystem;
        Currency = currency;
        TimeSpan = timeSpan;
        BasePrice = basePrice;
        BasePriceBeforeDiscount = basePriceBeforeDiscount;
        PaymentSystemFee = paymentSystemFee;
        VatFee = vatFee;
    }


    /// <summary>
    /// A discount counts only when the base price is strictly lower, so equal prices mean none.
    /// </summary>
    public bool HasDiscount => BasePrice < BasePriceBeforeDiscount;
    public SubscriptionLimit Limit { get; }
    public PaymentSystem PaymentSystem { get; }
    public Currency Currency { get; }
    public IPurchaseTimeSpan TimeSpan { get; }
    public decimal BasePrice { get; }
    public decimal BasePriceBeforeDiscount { get; }
    public Fee PaymentSystemFee { get; }
    public Fee VatFee { get; }
    public decimal TotalAmount => PurchaseDialogHelper.GetAmountAfterFees(BasePrice, PaymentSystemFee, VatFee);
    /// <summary>
    /// The fees passed here match those in TotalAmount, so the two totals get the same inputs apart
    /// from their base prices.
    /// </summary>
    public decimal TotalAmountBeforeDiscount => PurchaseDialogHelper.GetAmountAfterFees(BasePriceBeforeDiscount, PaymentSystemFee, VatFee);
}
