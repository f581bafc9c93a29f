/*
 * Holds one immutable set of choices for an app purchase form: subscription limit, currency,
 * payment system, time span, license agreement flag, form errors, and an optional promo code and
 * target user. Every property is get-only and set once in the constructor, so changing a choice
 * means building a new instance. Default gives the starting state for a given limit.
 */
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Web;
using System.Collections.Immutable;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace calsalia.com.client
{
    public class AppPurchaseDialog
    {
        public SubscriptionLimit Limit { get; }
        public Currency Currency { get; }
        public PaymentSystem PaymentSystem { get; }
        public IPurchaseTimeSpan TimeSpan { get; }

        public bool IsAgreedWithLicenseTerms { get; }
        public FormErrors FormErrors { get; }
        public string? PromoCode { get; }
        public string? TargetUser { get; }

        public AppPurchaseDialog(SubscriptionLimit limit, Currency currency, PaymentSystem paymentSystem, IPurchaseTimeSpan timeSpan, bool isAgreedWithLicenseTerms, FormErrors formErrors, string? promoCode, string? targetUser)
        {
            Limit = limit;
            Currency = currency;
            PaymentSystem = paymentSystem;
            TimeSpan = timeSpan;
            IsAgreedWithLicenseTerms = isAgreedWithLicenseTerms;
            FormErrors = formErrors;
            PromoCode = promoCode;
            TargetUser = targetUser;
        }

        /// <summary>
        /// Starts in dollars with Stripe card payment and a yearly span, terms not yet agreed,
        /// default form errors, and no promo code or target user; only the limit comes from the
        /// caller.
        /// </summary>
        public static AppPurchaseDialog Default(SubscriptionLimit limit) =>
           new (limit, Currency.Dollar, PaymentSystem.StripeCard, YearlyPurchaseTimeSpan.Instance, false, FormErrors.Default, null, null);
    }
}
