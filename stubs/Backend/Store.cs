// Stand-in backend: the in-memory state of the real backend, which cannot be had here. It starts
// from appsettings.json and is lost when the process ends.
using System.Security.Cryptography;

namespace Backend;

public enum Role { Guest, User, Manager = 3, Admin = 4 }
public enum SubscriptionLimit { Free = 1, Edge = 6, Pro = 7 }
public enum PaymentSystem { PayPal = 1, Skrill = 2, StripeCard = 3, CoinPayments = 4, CalsaLiaBalance = 5 }
public enum Currency { Dollar = 1, Euro = 2, Yuan = 3 }
public enum CalsaLiaBalanceTransactionType
{
    AffiliateSubscriptionPurchase = 1, AffiliatePokerMasterSubscriptionPurchase = 2, UserSubscriptionPurchase = 3,
    UserPokerMasterSubscriptionPurchase = 4, Withdraw = 5, Refill = 6, AffiliatePayout = 7, EnterpriseAccountSubscriptionPurchase = 8,
    RefundPayoutedAffiliatedPurchase = 9, SubscriptionRefund = 10
}

/// <summary>
/// One page of 25 items of a collection, and the size of the whole collection.
/// </summary>
public record Page<T>(List<T> Items, int CollectionSize)
{
    public const int Size = 25;

    public static Page<T> Of(IEnumerable<T> all, int pageIndex)
    {
        var list = all.ToList();
        return new Page<T>(list.Skip(pageIndex * Size).Take(Size).ToList(), list.Count);
    }
}

public class User
{
    public User(Store store) => Store = store;

    private Store Store { get; }
    public int Id { get; init; }
    public string Email { get; init; }
    public string Password { get; set; }
    public DateTime RegistrationDate { get; init; }
    public bool IsEmailConfirmed { get; set; }
    public Role Role { get; set; }
    public bool HasEnterpriseAccount { get; set; }
    public int SubscriptionId { get; set; }
    public int AffiliateId { get; set; }
    public bool IsPaymentForOtherUsersAllowed { get; set; }
    public bool IsPaymentToCalsaLiaBalanceAllowed { get; set; }
    public Subscription Subscription => Store.Subscriptions.GetValueOrDefault(SubscriptionId);
    public Affiliate Affiliate => Store.Affiliates.GetValueOrDefault(AffiliateId);

    public Page<SubscriptionPayment> SubscriptionPayments(int pageIndex) =>
        Page<SubscriptionPayment>.Of(Store.SubscriptionPayments.Where(payment => payment.UserId == Id), pageIndex);

    public Page<SubscriptionOrder> SubscriptionOrders(int pageIndex) =>
        Page<SubscriptionOrder>.Of(Store.SubscriptionOrders.Where(order => order.UserId == Id), pageIndex);

    public Page<SubscriptionExtension> SubscriptionExtensions(int pageIndex) =>
        Page<SubscriptionExtension>.Of(Store.SubscriptionExtensions.Where(extension => extension.UserId == Id), pageIndex);

    public Page<SubscriptionFreeze> SubscriptionFreezes(int pageIndex) =>
        Page<SubscriptionFreeze>.Of(Store.SubscriptionFreezes.Where(freeze => freeze.UserId == Id), pageIndex);

    public Page<SubscriptionRefund> SubscriptionRefunds(int pageIndex) =>
        Page<SubscriptionRefund>.Of(Store.SubscriptionRefunds.Where(refund =>
            Store.SubscriptionPayments.Any(payment => payment.Id == refund.SubscriptionPaymentId && payment.UserId == Id)), pageIndex);
}

public class Subscription
{
    public int Id { get; init; }
    public SubscriptionLimit Limit { get; set; }
    public DateTime DateExpired { get; set; }
    public string SerialKey { get; init; }
    public bool IsFreezed { get; set; }
    public DateTime? FreezeDateTime { get; set; }
    public int FreezedDays { get; set; }
}

public record Session(string Token, User User);

public class Store
{
    private int _nextId = 1;

    public Store(IConfiguration configuration)
    {
        AffiliateComission = configuration.GetValue<int>("AffiliateComission");
        var manager = CreateUser(configuration["Manager:Email"], configuration["Manager:Password"]);
        manager.Role = Role.Manager;
        manager.IsEmailConfirmed = true;
    }

    public object Lock { get; } = new();
    public int AffiliateComission { get; }
    public Dictionary<int, User> Users { get; } = new();
    public Dictionary<int, Subscription> Subscriptions { get; } = new();
    public Dictionary<string, int> Sessions { get; } = new();
    public Dictionary<int, Affiliate> Affiliates { get; } = new();
    public Dictionary<int, CalsaLiaBalance> CalsaLiaBalances { get; } = new();
    public List<SubscriptionPayment> SubscriptionPayments { get; } = new();
    public List<SubscriptionOrder> SubscriptionOrders { get; } = new();
    public List<SubscriptionExtension> SubscriptionExtensions { get; } = new();
    public List<SubscriptionFreeze> SubscriptionFreezes { get; } = new();
    public List<SubscriptionRefund> SubscriptionRefunds { get; } = new();
    public List<PromoCode> PromoCodes { get; } = new();
    public List<AffiliatedPurchase> AffiliatedPurchases { get; } = new();
    public List<AffiliatePayout> AffiliatePayouts { get; } = new();
    public List<AffiliateEntry> AffiliateEntries { get; } = new();
    public List<CalsaLiaBalanceTransaction> CalsaLiaBalanceTransactions { get; } = new();
    public List<BlogComment> BlogComments { get; } = new();
    public HashSet<string> BlogSubscriptions { get; } = new(StringComparer.OrdinalIgnoreCase);

    public int NextId() => _nextId++;

    public User FindUser(string email) =>
        Users.Values.FirstOrDefault(user => string.Equals(user.Email, email, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// A new account with a Free subscription of one month and its serial key.
    /// </summary>
    public User CreateUser(string email, string password)
    {
        var subscription = new Subscription
        {
            Id = NextId(),
            Limit = SubscriptionLimit.Free,
            DateExpired = DateTime.UtcNow.AddMonths(1),
            SerialKey = string.Join("-", Enumerable.Range(0, 4).Select(_ => RandomNumberGenerator.GetHexString(4)))
        };
        var user = new User(this)
        {
            Id = NextId(),
            Email = email,
            Password = password,
            RegistrationDate = DateTime.UtcNow,
            Role = Role.User,
            SubscriptionId = subscription.Id
        };

        Subscriptions.Add(subscription.Id, subscription);
        Users.Add(user.Id, user);
        return user;
    }

    /// <summary>
    /// The user becomes an affiliate with the commission of the settings.
    /// </summary>
    public Affiliate CreateAffiliate(User user, string websiteUrl, string contacts, string payoutAccount, PaymentSystem payoutPaymentSystem)
    {
        var affiliate = new Affiliate
        {
            Store = this,
            Id = NextId(),
            UserId = user.Id,
            DateRegistered = DateTime.UtcNow,
            Comission = AffiliateComission,
            WebsiteUrl = websiteUrl,
            Contacts = contacts,
            PayoutAccount = payoutAccount,
            PayoutPaymentSystem = payoutPaymentSystem
        };
        Affiliates.Add(affiliate.Id, affiliate);
        user.AffiliateId = affiliate.Id;
        return affiliate;
    }

    public Session OpenSession(User user)
    {
        var token = RandomNumberGenerator.GetHexString(32);
        Sessions[token] = user.Id;
        return new Session(token, user);
    }
}
