/*
 * Holds a user's account data: id, email, registration date, confirmation state, role, enterprise
 * flag, linked subscription and affiliate ids, and two payment permission flags. Only Id, Email
 * and Role can change after construction. IHasId is met through Id.
 */
using calsalia.com.client;

public class User : IHasId
{
    public int Id { get; set; }
    public string Email { get; set; }
    public DateTime RegistrationDate { get; }
    public bool IsEmailConfirmed { get; }
    public Role Role { get; set; }
    public bool HasEnterpriseAccount { get; }
    public int SubscriptionId { get; }
    public int AffiliateId { get; }
    /// <summary>
    /// The flags with the same names on Affiliate have setters, but here both are fixed by the
    /// constructor.
    /// </summary>
    public bool IsPaymentForOtherUsersAllowed { get; }
    /// <summary>
    /// Feature to buy licence for self for free.
    /// </summary>
    public bool IsPaymentToCalsaLiaBalanceAllowed { get; }

    public User(
        int id,
        string email,
        DateTime registrationDate,
        bool isEmailConfirmed,
        Role role,
        bool hasEnterpriseAccount,
        int subscriptionId,
        int affiliateId,
        bool isPaymentForOtherUsersAllowed,
        bool isPaymentToCalsaLiaBalanceAllowed)
    {
        Id = id;
        Email = email;
        RegistrationDate = registrationDate;
        IsEmailConfirmed = isEmailConfirmed;
        Role = role;
        HasEnterpriseAccount = hasEnterpriseAccount;
        SubscriptionId = subscriptionId;
        AffiliateId = affiliateId;
        IsPaymentForOtherUsersAllowed = isPaymentForOtherUsersAllowed;
        IsPaymentToCalsaLiaBalanceAllowed = isPaymentToCalsaLiaBalanceAllowed; 
    }

    /// <summary>
    /// Both links are detected only by a nonzero id, so a SubscriptionId or AffiliateId of 0 means
    /// the user has none.
    /// </summary>
    public bool HasSubscription => SubscriptionId != 0;
    
    public bool IsAffiliate => AffiliateId != 0;
}
