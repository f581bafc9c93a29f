/*
 * Holds an affiliate's record: payout payment system and account, website, contacts, registration
 * time, commission percentage, two payment permission flags and an optional linked balance id. The
 * constructor sets every value once. Only the two permission flags have setters. IHasId is met
 * through Id.
 */
using calsalia.com.client;

public class Affiliate : IHasId
{
    public int Id { get; }
    public int UserId { get; }
    public PaymentSystem PayoutPaymentSystem { get; }
    public string PayoutAccount { get; }
    public string WebsiteUrl { get; }
    public string Contacts { get; }
    public DateTime DateRegistered { get; }
    
    /// <summary>
    /// In %
    /// </summary>
    public int Comission { get; }

    /// <summary>
    /// These two flags are the only members that can change after construction; every other value
    /// is read-only.
    /// </summary>
    public bool IsPaymentForOtherUsersAllowed { get; set; }
    
    /// <summary>
    /// Feature to buy licence for self for free.
    /// </summary>
    public bool IsPaymentToCalsaLiaBalanceAllowed { get; set; }
    
    /// <summary>
    /// Zero means no CalsaLia balance is linked.
    /// </summary>
    public int CalsaLiaBalanceId { get; }

    /// <summary>
    /// Each argument is stored as given, with no range or null checks.
    /// </summary>
    public Affiliate(
        int id,
        int userId,
        PaymentSystem payoutPaymentSystem,
        string payoutAccount,
        string websiteUrl,
        string contacts,
        DateTime dateRegistered,
        int comission,
        bool isPaymentForOtherUsersAllowed,
        bool isPaymentToCalsaLiaBalanceAllowed,
        int calsaLiaBalanceId)
    {
        Id = id;
        UserId = userId;
        PayoutPaymentSystem = payoutPaymentSystem;
        PayoutAccount = payoutAccount;
        WebsiteUrl = websiteUrl;
        Contacts = contacts;
        DateRegistered = dateRegistered;
        Comission = comission;
        IsPaymentForOtherUsersAllowed = isPaymentForOtherUsersAllowed;
        IsPaymentToCalsaLiaBalanceAllowed = isPaymentToCalsaLiaBalanceAllowed;
        CalsaLiaBalanceId = calsaLiaBalanceId;
    }

    /// <summary>
    /// A link is detected only by a nonzero id, so 0 means none while any other value, negative
    /// ones included, counts as linked.
    /// </summary>
    public bool HasCalsaLiaBalance => CalsaLiaBalanceId != 0;
}
