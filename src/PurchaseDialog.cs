/*
 * An immutable record holding the state of a subscription purchase form and deriving its prices.
 * Each price goes through PurchaseDialogHelper.GetTotalPrice with the SubscriptionPrice for the
 * chosen Limit, the Currency and the EUR-to-USD rate. GetTotalPrice then applies any accepted
 * promo code discount, followed by the active promotion. Most derived members read
 * SubscriptionPrices[Limit], User.Value or EurToUsdRate.Value without a guard, so IsPriceResolved
 * and IsUserResolved are the checks to make first.
 */
using System.Collections.Immutable;
using GraphQL.Client;
using Microsoft.Extensions.Logging;

namespace calsalia.com.client;

public record PurchaseDialog(SubscriptionLimit Limit, Currency Currency, IPurchaseTimeSpan TimeSpan,
    string? PromoCode,
    string? TargetUser, PaymentSystem PaymentSystem, bool IsAgreedWithLicenseTerms, IRequest Request, ILogger Logger,
    FormErrors FormErrors, ImmutableDictionary<string, IPromoCodeStatus> PromoCodeStatuses, ImmutableDictionary<string, ITargetUserStatus> TargetUserStatuses, ImmutableDictionary<PaymentSystem, Fee> PaymentSystemFees,
    ImmutableDictionary<SubscriptionLimit, SubscriptionPrice> SubscriptionPrices, Resolvable<Fee> VatFee, Resolvable<User> User, Resolvable<Affiliate> Affiliate, Resolvable<Promotion> ActivePromotion,
    Resolvable<decimal> EurToUsdRate)
{
    public bool IsPaymentForOtherUsersAllowed => User.Value.IsPaymentForOtherUsersAllowed;

    public bool IsPaymentToCalsaLiaBalanceAllowed => User.Value.IsPaymentToCalsaLiaBalanceAllowed;

    public AppPurchaseDialog AppPurchaseDialog => this.CopyPropertiesTo<AppPurchaseDialog>(true);

    public decimal TotalPrice => GetTotalPrice();

    public string TotalPriceString => $"{Currency.GetSymbol()}{TotalPrice.Rounded(2)}";

    /// <summary>
    /// Any time span that is not monthly is priced as 12 single months; for example, a monthly
    /// price of 10 over 3 months gives 30.
    /// </summary>
    public decimal PriceBeforeDiscount => TimeSpan is MonthlyPurchaseTimeSpan m ? GetMonthlyPrice() * m.Months : GetMonthlyPrice() * 12;

    public string PriceBeforeDiscountString => $"{Currency.GetSymbol()}{PriceBeforeDiscount.Rounded(2)}";

    /// <summary>
    /// With 120 for twelve monthly payments and 96 for the yearly plan, (24 * 100 / 120) gives 20.
    /// A decimal divisor of zero throws DivideByZeroException.
    /// </summary>
    public int YearlyDiscountPercent => (int)((YearlyPricePaidMonthly - YearlyPrice) * 100 / YearlyPricePaidMonthly).Rounded(0);

    /// <summary>
    /// Non-monthly spans report 1 here, while PriceBeforeDiscount counts them as 12.
    /// </summary>
    public int SelectedMonths => TimeSpan is MonthlyPurchaseTimeSpan m ? m.Months : 1;

    /// <summary>
    /// Throws KeyNotFoundException when no price is loaded for Limit, which is the key that
    /// IsPriceResolved checks.
    /// </summary>
    public SubscriptionPrice SubscriptionPrice => SubscriptionPrices[Limit];

    public bool IsUserResolved => User.IsResolved;
    public bool IsPriceResolved => SubscriptionPrices.ContainsKey(Limit);

    public bool IsYearly => TimeSpan is YearlyPurchaseTimeSpan;

    public decimal YearlyPricePaidMonthly =>
        PurchaseDialogHelper.GetTotalPrice(MonthlyPurchaseTimeSpan.TwelveMonths, SubscriptionPrice, Currency,
            EurToUsdRatio);

    public decimal YearlyPrice => PurchaseDialogHelper.GetTotalPrice(YearlyPurchaseTimeSpan.Instance, SubscriptionPrice, Currency,
        EurToUsdRatio);

    /// <summary>
    /// A null promo code counts as resolved because there is nothing to look up.
    /// </summary>
    public bool IsPromoCodeStatusResolved =>
        PromoCode == null || (TryGetPromoCodeStatus(PromoCode, out _));

    public IPromoCodeStatus PromoCodeStatus => PromoCode != null && TryGetPromoCodeStatus(PromoCode, out var status) ? status :
        throw new InvalidOperationException("Promo code status is not resolved");

    public decimal EurToUsdRatio => EurToUsdRate.Value;

    public bool TryGetPromoCodeStatus(string promoCode, out IPromoCodeStatus result) =>
        PromoCodeStatuses.TryGetValue(promoCode, out result!);

    public SubscriptionCheckoutLocator CheckoutLocator =>
        new(Limit, PaymentSystem, TimeSpan, Currency);

    /// <summary>
    /// Promo codes only matter for a user with no enterprise account, no affiliate status and no
    /// subscription.
    /// </summary>
    public bool IsPromoCodeRelevant => !User.Value.HasEnterpriseAccount && !User.Value.IsAffiliate &&
        !User.Value.HasSubscription;

    public decimal GetTotalPrice()
    {
        var totalPrice =
            PurchaseDialogHelper.GetTotalPrice(TimeSpan, SubscriptionPrice, Currency, EurToUsdRatio);

        // Only an AcceptedPromoCodeStatus lowers the price, with Discount as a fraction: 0.2 on 50
        // gives 40. A blank code or a status that is not loaded leaves the price unchanged.
        if (PromoCode.IsNotNullOrWhiteSpace() && TryGetPromoCodeStatus(PromoCode!, out var status) &&
            status is AcceptedPromoCodeStatus accepted)
            totalPrice *= (decimal)(1d - accepted.Discount);

        // The promotion is applied after the promo code, so it works on the price that is already
        // reduced.
        totalPrice = PurchaseDialogHelper.GetPriceAfterDiscount(totalPrice, ActivePromotion.Value);
        return totalPrice;
    }

    public decimal GetMonthlyPrice()
    {
        return PurchaseDialogHelper.GetTotalPrice(MonthlyPurchaseTimeSpan.SingleMonth, SubscriptionPrice,
            Currency, EurToUsdRatio);
    }

    public PurchaseDialog Verify() => this;
}
