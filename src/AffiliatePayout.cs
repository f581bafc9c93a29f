/*
 * Records one payout made to an affiliate: the transfer id, when and how much was paid, the
 * payment system and account used, and the count and date range of the purchases it covers. Every
 * property has a public setter, so values from the constructor can be replaced later. IHasId and
 * IHasDate are met through Id and Date.
 */
using calsalia.com.client;

public class AffiliatePayout : IHasId, IHasDate
{
    public int Id { get; set; }
    public int AffiliateId { get; set; }

    /// <summary>
    /// Transaction from blockchain, if paymentsystem eParol - it will be link from Express pay.
    /// </summary>
    public string TransanctionId { get; set; }
    
    public DateTime Date { get; set; }
    public decimal Amount { get; set; }
    public PaymentSystem PaymentSystem { get; set; }
    public string PaymentSystemAccount { get; set; }

    /// <summary>
    /// Count of all payed purchases in this payout.
    /// </summary>
    public int AffiliatedPurchaseCount { get; set; }
    
    /// <summary>
    /// These two dates bound the purchases covered by this payout and are stored as given, with no
    /// check that the minimum precedes the maximum.
    /// </summary>
    public DateTime MinPayoutedPurchaseDate { get; set; }
    public DateTime MaxPayoutedPurchaseDate { get; set; }

    /// <summary>
    /// Copies each argument into its property without validation.
    /// </summary>
    public AffiliatePayout(
        int id,
        int affiliateId,
        string transanctionId,
        DateTime date,
        decimal amount,
        PaymentSystem paymentSystem,
        string paymentSystemAccount,
        int affiliatedPurchaseCount,
        DateTime minPayoutedPurchaseDate,
        DateTime maxPayoutedPurchaseDate)
    {
        Id = id;
        AffiliateId = affiliateId;
        TransanctionId = transanctionId;
        Date = date;
        Amount = amount;
        PaymentSystem = paymentSystem;
        PaymentSystemAccount = paymentSystemAccount;
        AffiliatedPurchaseCount = affiliatedPurchaseCount;
        MinPayoutedPurchaseDate = minPayoutedPurchaseDate;
        MaxPayoutedPurchaseDate = maxPayoutedPurchaseDate;
    }
}
