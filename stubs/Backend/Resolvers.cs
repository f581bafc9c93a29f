// Stand-in backend: the root fields and mutations of the real backend, computed from the
// in-memory Store.
using GraphQL;

namespace Backend;

public static class Errors
{
    /// <summary>
    /// An error about one input of the client's form; the client reads the field from
    /// extensions.data.field.
    /// </summary>
    public static ExecutionError Field(string field, string message)
    {
        var error = new ExecutionError(message);
        error.Data["field"] = field;
        return error;
    }

    public static Affiliate GetOwnAffiliate(this Store store, IResolveFieldContext context, int affiliateId)
    {
        var user = store.GetCurrentUser(context);
        var affiliate = store.Affiliates.GetValueOrDefault(affiliateId) ?? throw new ExecutionError("Affiliate not found");

        return user.AffiliateId == affiliateId || user.Role >= Role.Manager ? affiliate : throw new ExecutionError("This is not your affiliate account");
    }

    public static User GetCurrentUser(this Store store, IResolveFieldContext context) =>
        context.UserContext.TryGetValue("token", out var token) && token is string key && store.Sessions.TryGetValue(key, out var userId)
            ? store.Users[userId]
            : throw new ExecutionError("You are not logged in");
}

[GraphQLMetadata("Query")]
public class Query
{
    private readonly Store _store;
    private readonly Prices _prices;

    public Query(Store store, Prices prices)
    {
        _store = store;
        _prices = prices;
    }

    public User Me(IResolveFieldContext context)
    {
        lock (_store.Lock)
            return _store.GetCurrentUser(context);
    }

    /// <summary>
    /// An affiliate is seen by its own user and by the staff.
    /// </summary>
    public Affiliate Affiliate(IResolveFieldContext context, int affiliateId)
    {
        lock (_store.Lock)
            return _store.GetOwnAffiliate(context, affiliateId);
    }

    public Page<AffiliatedPurchase> AffiliatedPurchases(IResolveFieldContext context, int affiliateId, int pageIndex)
    {
        lock (_store.Lock)
            return _store.GetOwnAffiliate(context, affiliateId).Purchases(pageIndex);
    }

    public List<PromoCode> PromoCodes(IResolveFieldContext context, int affiliateId)
    {
        lock (_store.Lock)
            return _store.GetOwnAffiliate(context, affiliateId).PromoCodes;
    }

    public User User(string email, int? userId)
    {
        lock (_store.Lock)
            return (userId is { } id ? _store.Users.GetValueOrDefault(id) : _store.FindUser(email))
                   ?? throw new ExecutionError("User not found");
    }

    /// <summary>
    /// The current user's own subscription.
    /// </summary>
    public Subscription Subscription(IResolveFieldContext context)
    {
        lock (_store.Lock)
            return _store.GetCurrentUser(context).Subscription;
    }

    /// <summary>
    /// The comments of one article in one language, oldest first, deleted ones included.
    /// </summary>
    public List<BlogComment> BlogComments(string blogArticleId, string languageAbbreviation)
    {
        lock (_store.Lock)
            return _store.BlogComments
                .Where(comment => comment.ArticleId == blogArticleId && comment.LanguageAbbreviation == languageAbbreviation)
                .OrderBy(comment => comment.Date)
                .ThenBy(comment => comment.Id)
                .ToList();
    }

    public decimal SubscriptionYearlyPrice(SubscriptionLimit limit) => _prices.YearlyPrice(limit);

    public decimal SubscriptionMonthlyPrice(SubscriptionLimit limit) => _prices.MonthlyPrice(limit);

    public Promotion ActivePromotion() => _prices.ActivePromotion;

    public decimal EurToUsdRate() => _prices.EurToUsdRate;

    public Fee PaymentSystemFee(PaymentSystem paymentSystem) => _prices.PaymentSystemFee(paymentSystem);

    public Fee VatFee() => _prices.VatFee;

    /// <summary>
    /// Any affiliate's promo code is accepted, whatever its case; the discount is answered as a
    /// fraction of the price.
    /// </summary>
    public IPromoCodeStatus PromoCodeStatus(string promoCodeString)
    {
        lock (_store.Lock)
        {
            var promoCode = _store.PromoCodes.FirstOrDefault(p =>
                string.Equals(p.PromoCodeString, promoCodeString, StringComparison.OrdinalIgnoreCase));

            return promoCode is null
                ? new DeclinedPromoCodeStatus("Promo code not found")
                : new AcceptedPromoCodeStatus(promoCode.Discount / 100);
        }
    }
}

[GraphQLMetadata("Mutation")]
public partial class Mutation
{
    private readonly Store _store;
    private readonly ILogger<Mutation> _logger;
    private readonly IConfiguration _configuration;
    private readonly Prices _prices;

    public Mutation(Store store, ILogger<Mutation> logger, IConfiguration configuration, Prices prices)
    {
        _store = store;
        _logger = logger;
        _configuration = configuration;
        _prices = prices;
    }

    public Session Register(string email, string password)
    {
        lock (_store.Lock)
        {
            if (_store.FindUser(email) is not null)
                throw Errors.Field("Email", "This e-mail is already registered");

            return _store.OpenSession(_store.CreateUser(email, password));
        }
    }

    public Session Login(string email, string password)
    {
        lock (_store.Lock)
        {
            var user = _store.FindUser(email);

            if (user is null || user.Password != password)
                throw Errors.Field("Password", "Wrong e-mail or password");

            return _store.OpenSession(user);
        }
    }

    /// <summary>
    /// Facebook sign-in is a sign-in service that cannot be had: any signed request is accepted,
    /// and an unknown e-mail gets a new account.
    /// </summary>
    public Session LoginWithFacebook(string signedRequest, string email)
    {
        lock (_store.Lock)
            return _store.OpenSession(_store.FindUser(email) ?? _store.CreateUser(email, Guid.NewGuid().ToString("N")));
    }

    /// <summary>
    /// Mail is a host that cannot be had: the message with the address to set a new password is
    /// written to the log.
    /// </summary>
    public bool RecoverPassword(string email)
    {
        lock (_store.Lock)
        {
            var user = _store.FindUser(email) ?? throw Errors.Field("Email", "No account has this e-mail");
            user.Password = Guid.NewGuid().ToString("N")[..10];

            var address = $"{_configuration["ClientUri"]}/SetNewPasswordAfterRecover?email={Uri.EscapeDataString(user.Email)}&password={Uri.EscapeDataString(user.Password)}";
            _logger.LogInformation("Mail to {Email}: set your new password at {Address}", user.Email, address);
            return true;
        }
    }

    /// <summary>
    /// The current user becomes an affiliate with the given details.
    /// </summary>
    public User RegisterAffiliate(IResolveFieldContext context, AffiliateInput properties)
    {
        lock (_store.Lock)
        {
            var user = _store.GetCurrentUser(context);

            if (user.AffiliateId != 0)
                throw new ExecutionError("You are an affiliate already");

            _store.CreateAffiliate(user, properties.WebsiteUrl, properties.Contacts, properties.PayoutAccount, properties.PayoutPaymentSystem);
            return user;
        }
    }

    public Affiliate PatchAffiliate(IResolveFieldContext context, int affiliateId, AffiliateInput properties)
    {
        lock (_store.Lock)
        {
            var affiliate = _store.GetOwnAffiliate(context, affiliateId);

            if (string.IsNullOrWhiteSpace(properties.PayoutAccount))
                throw Errors.Field("PayoutAccount", "The payout account is required");

            affiliate.WebsiteUrl = properties.WebsiteUrl;
            affiliate.Contacts = properties.Contacts;
            affiliate.PayoutAccount = properties.PayoutAccount;
            affiliate.PayoutPaymentSystem = properties.PayoutPaymentSystem;
            return affiliate;
        }
    }

    /// <summary>
    /// Billing is a billing service that cannot be had: the current user's order is recorded
    /// unpaid at the price of the client's invoice, and then the payment always fails. Nothing
    /// marks the order paid, and the subscription stays as it was.
    /// </summary>
    public bool CreateSubscriptionOrder(IResolveFieldContext context, SubscriptionLimit limit, int months, bool yearly, PaymentSystem paymentSystem, Currency currency)
    {
        lock (_store.Lock)
        {
            var user = _store.GetCurrentUser(context);

            if (months < 1)
                throw Errors.Field("Months", "At least one month must be bought");

            _store.SubscriptionOrders.Add(new SubscriptionOrder
            {
                Store = _store,
                Id = _store.NextId(),
                UserId = user.Id,
                TargetUserId = user.Id,
                Limit = limit,
                Months = months,
                PaymentSystem = paymentSystem,
                Currency = currency,
                Date = DateTime.UtcNow,
                TotalPrice = _prices.TotalPrice(limit, months, yearly, paymentSystem, currency),
                IsPaid = false
            });
            throw new ExecutionError("The payment was not completed: billing is not available here");
        }
    }

    public Session ChangePassword(string email, string oldPassword, string newPassword)
    {
        lock (_store.Lock)
        {
            var user = _store.FindUser(email);

            if (user is null || user.Password != oldPassword)
                throw Errors.Field("Password", "The old password does not match");

            user.Password = newPassword;
            return _store.OpenSession(user);
        }
    }
}
