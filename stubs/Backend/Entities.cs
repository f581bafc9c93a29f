// Stand-in backend: the records of the real backend's subscriptions, payments and affiliates, as
// the client's queries read them. Nothing makes payments here (billing is not rebuilt): they exist
// where a test records them in-process; CreateSubscriptionOrder records its orders unpaid.
namespace Backend;

public class SubscriptionOrder
{
    public Store Store { get; init; }
    public int Id { get; init; }
    public int UserId { get; init; }
    public SubscriptionLimit Limit { get; init; }
    public int Months { get; init; }
    public int PromoCodeId { get; init; }
    public PaymentSystem PaymentSystem { get; init; }
    public DateTime Date { get; init; }
    public string TransactionId { get; set; }
    public decimal TotalPrice { get; init; }
    public bool IsPaid { get; set; }
    public int TargetUserId { get; init; }
    public Currency Currency { get; init; }
    public PromoCode PromoCode => Store.PromoCodes.FirstOrDefault(promoCode => promoCode.Id == PromoCodeId);
}

public class SubscriptionPayment
{
    public Store Store { get; init; }
    public int Id { get; init; }
    public int UserId { get; init; }
    public int SubscriptionOrderId { get; init; }
    public DateTime Date { get; init; }
    public bool IsRefunded { get; set; }
    public SubscriptionOrder SubscriptionOrder => Store.SubscriptionOrders.FirstOrDefault(order => order.Id == SubscriptionOrderId);
}

public record PromoCode(int Id, int AffiliateId, string PromoCodeString, double Discount);

public record SubscriptionExtension(int Id, int UserId, int SubscriptionId, int SubscriptionPaymentId, DateTime Date,
    SubscriptionLimit PreviousLimit, DateTime PreviousDateExpired, DateTime NewDateExpired, SubscriptionLimit NewLimit);

public record SubscriptionFreeze(int Id, int UserId, int SubscriptionId, DateTime Date, double FreezedDays, SubscriptionLimit Limit);

public record SubscriptionRefund(int Id, int SubscriptionPaymentId, DateTime Date, int ManagerUserId);

public record AffiliatedPurchase(int AffiliateId, int SubscriptionPaymentId, decimal Comission, bool IsPayouted, Currency Currency,
    double CurrencyToUsdRatio, string TargetUserEmail, DateTime Date, SubscriptionLimit Limit, string PromoCodeString, bool IsRefunded);

public record AffiliatePayout(int Id, int AffiliateId, string TransanctionId, DateTime Date, decimal Amount, PaymentSystem PaymentSystem,
    string PaymentSystemAccount, int AffiliatedPurchaseCount, DateTime MinPayoutedPurchaseDate, DateTime MaxPayoutedPurchaseDate);

public record AffiliateEntry(int Id, int UserId, int AffiliateId, DateTime Date, string ReferrerUrl, string IpAddress, bool IsNewEntry,
    string GuestId, int InitialAffiliateId);

public record CalsaLiaBalanceTransaction(int Id, int BalanceId, CalsaLiaBalanceTransactionType Type, decimal Amount, DateTime Date,
    int UserId, int SubscriptionOrderId, string Details);

public class CalsaLiaBalance
{
    public Store Store { get; init; }
    public int Id { get; init; }
    public decimal Amount { get; set; }
    public int UserId { get; init; }
    public decimal MaxCredit { get; set; }

    public Page<CalsaLiaBalanceTransaction> Transactions(int pageIndex) =>
        Page<CalsaLiaBalanceTransaction>.Of(Store.CalsaLiaBalanceTransactions.Where(transaction => transaction.BalanceId == Id), pageIndex);
}

public class Affiliate
{
    public Store Store { get; init; }
    public int Id { get; init; }
    public int UserId { get; init; }
    public string WebsiteUrl { get; set; }
    public PaymentSystem PayoutPaymentSystem { get; set; }
    public string PayoutAccount { get; set; }
    public DateTime DateRegistered { get; init; }
    public int Comission { get; set; }
    public string Contacts { get; set; }
    public bool IsPaymentForOtherUsersAllowed { get; set; }
    public bool IsPaymentToCalsaLiaBalanceAllowed { get; set; }
    public int CalsaLiaBalanceId { get; set; }
    public User User => Store.Users[UserId];
    public CalsaLiaBalance CalsaLiaBalance => Store.CalsaLiaBalances.GetValueOrDefault(CalsaLiaBalanceId);
    public List<PromoCode> PromoCodes => Store.PromoCodes.Where(promoCode => promoCode.AffiliateId == Id).ToList();

    /// <summary>
    /// The summary is computed from the purchases and entries of the affiliate.
    /// </summary>
    public decimal UnpaidComission => MyPurchases.Where(p => !p.IsRefunded && !p.IsPayouted).Sum(p => p.Comission);
    public decimal LifetimeComission => MyPurchases.Where(p => !p.IsRefunded).Sum(p => p.Comission);
    public int AffiliatedUserCount => MyPurchases.Select(p => p.TargetUserEmail).Distinct().Count();
    public int UniqueEntryCount => Store.AffiliateEntries.Where(e => e.AffiliateId == Id).Select(e => e.GuestId).Distinct().Count();
    private IEnumerable<AffiliatedPurchase> MyPurchases => Store.AffiliatedPurchases.Where(purchase => purchase.AffiliateId == Id);

    public Page<AffiliatedPurchase> Purchases(int pageIndex) =>
        Page<AffiliatedPurchase>.Of(Store.AffiliatedPurchases.Where(purchase => purchase.AffiliateId == Id), pageIndex);

    public Page<AffiliatePayout> Payouts(int pageIndex) =>
        Page<AffiliatePayout>.Of(Store.AffiliatePayouts.Where(payout => payout.AffiliateId == Id), pageIndex);

    public Page<AffiliateEntry> Entries(int pageIndex) =>
        Page<AffiliateEntry>.Of(Store.AffiliateEntries.Where(entry => entry.AffiliateId == Id), pageIndex);
}

public class AffiliateInput
{
    public string WebsiteUrl { get; set; }
    public string Contacts { get; set; }
    public string PayoutAccount { get; set; }
    public PaymentSystem PayoutPaymentSystem { get; set; }
}

/// <summary>
/// A comment on a blog article in one language; ParentCommentId is 0 for a top-level comment. A
/// deleted comment stays, with its Markup empty. Email is kept but never sent back.
/// </summary>
public class BlogComment
{
    public int Id { get; init; }
    public string ArticleId { get; init; }
    public string LanguageAbbreviation { get; init; }
    public int ParentCommentId { get; init; }
    public string Nickname { get; init; }
    public string Email { get; init; }
    public string Markup { get; set; }
    public string UserSecret { get; init; }
    public string AvatarBase64 { get; init; }
    public DateTime Date { get; init; }
}
