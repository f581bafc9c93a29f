// Stand-in backend: the staff's operations of the real backend, done on the in-memory Store.
using System.Globalization;
using GraphQL;

namespace Backend;

public partial class Mutation
{
    private User GetTarget(IResolveFieldContext context, int targetUserId)
    {
        if (_store.GetCurrentUser(context).Role < Role.Manager)
            throw new ExecutionError("Only the staff may do this");

        return _store.Users.GetValueOrDefault(targetUserId) ?? throw new ExecutionError("User not found");
    }

    /// <summary>
    /// Changes the target user and answers with it.
    /// </summary>
    private User ChangeTarget(IResolveFieldContext context, int targetUserId, Action<User> change)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            change(user);
            return user;
        }
    }

    private static decimal ParseAmount(string field, string value) =>
        decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount)
            ? amount
            : throw Errors.Field(field, $"{value} is not a number");

    public Subscription ExtendSubscriptionManually(IResolveFieldContext context, SubscriptionLimit limit, int months, int targetUserId)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            var subscription = user.Subscription;
            var previous = (subscription.Limit, subscription.DateExpired);
            subscription.Limit = limit;
            subscription.DateExpired = (subscription.DateExpired > DateTime.UtcNow ? subscription.DateExpired : DateTime.UtcNow).AddMonths(months);
            _store.SubscriptionExtensions.Add(new(_store.NextId(), user.Id, subscription.Id, 0, DateTime.UtcNow,
                previous.Limit, previous.DateExpired, subscription.DateExpired, limit));
            return subscription;
        }
    }

    public Subscription FreezeSubscription(IResolveFieldContext context, int targetUserId)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            var subscription = user.Subscription;

            if (subscription.IsFreezed)
                throw new ExecutionError("The subscription is already frozen");

            subscription.IsFreezed = true;
            subscription.FreezeDateTime = DateTime.UtcNow;
            _store.SubscriptionFreezes.Add(new(_store.NextId(), user.Id, subscription.Id, DateTime.UtcNow, 0, subscription.Limit));
            return subscription;
        }
    }

    /// <summary>
    /// The days spent frozen are added to the expiry.
    /// </summary>
    public Subscription UnfreezeSubscription(IResolveFieldContext context, int targetUserId)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            var subscription = user.Subscription;

            if (!subscription.IsFreezed)
                throw new ExecutionError("The subscription is not frozen");

            var days = (DateTime.UtcNow - subscription.FreezeDateTime.Value).TotalDays;
            subscription.IsFreezed = false;
            subscription.FreezeDateTime = null;
            subscription.FreezedDays += (int)Math.Ceiling(days);
            subscription.DateExpired = subscription.DateExpired.AddDays(days);
            var freeze = _store.SubscriptionFreezes.FindLastIndex(f => f.SubscriptionId == subscription.Id);
            _store.SubscriptionFreezes[freeze] = _store.SubscriptionFreezes[freeze] with { FreezedDays = days };
            return subscription;
        }
    }

    public Subscription ConvertSubscription(IResolveFieldContext context, SubscriptionLimit limit, int targetUserId)
    {
        lock (_store.Lock)
        {
            var subscription = GetTarget(context, targetUserId).Subscription;
            subscription.Limit = limit;
            return subscription;
        }
    }

    public bool RefundSubscriptionPayment(IResolveFieldContext context, int subscriptionPaymentId)
    {
        lock (_store.Lock)
        {
            var payment = _store.SubscriptionPayments.FirstOrDefault(p => p.Id == subscriptionPaymentId)
                          ?? throw new ExecutionError("Payment not found");
            var manager = _store.GetCurrentUser(context);
            GetTarget(context, payment.UserId);

            if (payment.IsRefunded)
                throw new ExecutionError("The payment is already refunded");

            payment.IsRefunded = true;
            _store.SubscriptionRefunds.Add(new(_store.NextId(), payment.Id, DateTime.UtcNow, manager.Id));
            return true;
        }
    }

    public User ConfirmUserEmail(IResolveFieldContext context, int targetUserId) =>
        ChangeTarget(context, targetUserId, user => user.IsEmailConfirmed = true);

    public User RegisterAffiliateManually(IResolveFieldContext context, int targetUserId)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);

            if (user.AffiliateId != 0)
                throw new ExecutionError("The user is already an affiliate");

            _store.CreateAffiliate(user, null, null, null, PaymentSystem.PayPal);
            return user;
        }
    }

    public User EnablePaymentForOtherUsers(IResolveFieldContext context, int targetUserId) =>
        ChangeTarget(context, targetUserId, user => user.IsPaymentForOtherUsersAllowed = true);

    public User EnableSmallPayments(IResolveFieldContext context, int targetUserId) =>
        ChangeTarget(context, targetUserId, user => user.IsPaymentToCalsaLiaBalanceAllowed = true);

    public User OpenEnterpriseAccount(IResolveFieldContext context, int targetUserId) =>
        ChangeTarget(context, targetUserId, user => user.HasEnterpriseAccount = true);

    public User DisableCalsaLiaBalance(IResolveFieldContext context, int targetUserId)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            var affiliate = user.Affiliate ?? throw new ExecutionError("The user is not an affiliate");
            affiliate.CalsaLiaBalanceId = 0;
            return user;
        }
    }

    /// <summary>
    /// A promo code of the user's affiliate; the purchase dialog's promo code check accepts it.
    /// </summary>
    public PromoCode AddCustomPromoCode(IResolveFieldContext context, int targetUserId, string promoCodeString, string discount)
    {
        lock (_store.Lock)
        {
            var affiliate = GetTarget(context, targetUserId).Affiliate ?? throw new ExecutionError("The user is not an affiliate");
            var value = ParseAmount("Discount", discount);

            if (value <= 0 || value > _configuration.GetValue<decimal>("MaxPromoCodeDiscount"))
                throw Errors.Field("Discount", $"The discount must be above 0 and at most {_configuration["MaxPromoCodeDiscount"]}");
            if (_store.PromoCodes.Any(p => string.Equals(p.PromoCodeString, promoCodeString, StringComparison.OrdinalIgnoreCase)))
                throw Errors.Field("CustomPromoCodeString", "This promo code exists already");

            var promoCode = new PromoCode(_store.NextId(), affiliate.Id, promoCodeString, (double)value);
            _store.PromoCodes.Add(promoCode);
            return promoCode;
        }
    }

    public Affiliate OpenCalsaLiaBalance(IResolveFieldContext context, int targetUserId, string maxCredit)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            var affiliate = user.Affiliate ?? throw new ExecutionError("The user is not an affiliate");

            if (affiliate.CalsaLiaBalance is not null)
                throw new ExecutionError("The balance is open already");

            var balance = new CalsaLiaBalance { Store = _store, Id = _store.NextId(), UserId = user.Id, MaxCredit = ParseAmount("MaxCredit", maxCredit) };
            _store.CalsaLiaBalances.Add(balance.Id, balance);
            affiliate.CalsaLiaBalanceId = balance.Id;
            return affiliate;
        }
    }

    /// <summary>
    /// The change is recorded as a refill or a withdrawal; the balance may not go below its
    /// credit.
    /// </summary>
    public CalsaLiaBalance AddSubtractCalsaLiaBalance(IResolveFieldContext context, int targetUserId, string amount)
    {
        lock (_store.Lock)
        {
            var user = GetTarget(context, targetUserId);
            var balance = user.Affiliate?.CalsaLiaBalance ?? throw new ExecutionError("The user has no balance");
            var value = ParseAmount("AddSubtractBalance", amount);

            if (balance.Amount + value < -balance.MaxCredit)
                throw Errors.Field("AddSubtractBalance", "The balance would go below its credit");

            balance.Amount += value;
            _store.CalsaLiaBalanceTransactions.Add(new(_store.NextId(), balance.Id,
                value >= 0 ? CalsaLiaBalanceTransactionType.Refill : CalsaLiaBalanceTransactionType.Withdraw,
                value, DateTime.UtcNow, user.Id, 0, "Changed by the staff"));
            return balance;
        }
    }
}
