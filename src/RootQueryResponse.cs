/*
 * Holds the data from a root GraphQL query, with one Resolvable value for each root field the
 * client can request. GraphQLHelper.GetRootQueryResponse obtains it from a successful response's
 * Data. Every value is passed to the constructor and exposed through a get-only property, so an
 * instance cannot change after it is built. Adding a root field means adding both a constructor
 * parameter and a property.
 */
using GraphQL.Client;
using System.Collections.Generic;

namespace calsalia.com.client
{
    public class RootQueryResponse
    {
        /// <summary>
        /// Each parameter is assigned unchanged to the property of the same name. Keep the order
        /// and names of the parameters and the properties in step when adding a field.
        /// </summary>
        public RootQueryResponse(
            Resolvable<UserResponse> me,
            Resolvable<AffiliateResponse> affiliate,
            Resolvable<CollectionSpan<AffiliatePurchaseResponse>> affiliatedPurchases,
            Resolvable<IPromoCodeStatus> promoCodeStatus,
            Resolvable<Fee> paymentSystemFee,
            Resolvable<Fee> vatFee,
            Resolvable<decimal> subscriptionMonthlyPrice,
            Resolvable<decimal> subscriptionYearlyPrice,
            Resolvable<decimal> eurToUsdRate,
            Resolvable<Promotion> activePromotion,
            Resolvable<List<PromoCode>> promoCodes,
            Resolvable<UserResponse> user,
            Resolvable<Subscription> subscription,
            Resolvable<CollectionSpan<SubscriptionPayment>> subscriptionPayments,
            Resolvable<TwitterSettingsResponse> twitterSettings,
            Resolvable<List<Press.BlogCommentResponse>> blogComments)
        {
            Me = me;
            Affiliate = affiliate;
            AffiliatedPurchases = affiliatedPurchases;
            PromoCodeStatus = promoCodeStatus;
            PaymentSystemFee = paymentSystemFee;
            VatFee = vatFee;
            SubscriptionMonthlyPrice = subscriptionMonthlyPrice;
            SubscriptionYearlyPrice = subscriptionYearlyPrice;
            EurToUsdRate = eurToUsdRate;
            ActivePromotion = activePromotion;
            PromoCodes = promoCodes;
            User = user;
            Subscription = subscription;
            SubscriptionPayments = subscriptionPayments;
            TwitterSettings = twitterSettings;
            BlogComments = blogComments;
        }

        public Resolvable<UserResponse> Me { get; }
        public Resolvable<AffiliateResponse> Affiliate { get; }
        public Resolvable<CollectionSpan<AffiliatePurchaseResponse>> AffiliatedPurchases { get; }
        public Resolvable<IPromoCodeStatus> PromoCodeStatus { get; }
        public Resolvable<Fee> PaymentSystemFee { get; }
        public Resolvable<Fee> VatFee { get; }
        /// <summary>
        /// These three decimal prices line up with the monthlyPrice, yearlyPrice and eurToUsdRate
        /// fields in the subscriptionPrice fragment of GraphQLHelper.Fragments.
        /// </summary>
        public Resolvable<decimal> SubscriptionMonthlyPrice { get; }
        public Resolvable<decimal> SubscriptionYearlyPrice { get; }
        public Resolvable<decimal> EurToUsdRate { get; }
        public Resolvable<Promotion> ActivePromotion { get; }
        public Resolvable<List<PromoCode>> PromoCodes { get; }
        /// <summary>
        /// Me and User share the type UserResponse but are filled from separate constructor
        /// arguments.
        /// </summary>
        public Resolvable<UserResponse> User { get; }
        public Resolvable<Subscription> Subscription { get; }
        public Resolvable<CollectionSpan<SubscriptionPayment>> SubscriptionPayments { get; }
        public Resolvable<TwitterSettingsResponse> TwitterSettings { get; }
        /// <summary>
        /// The fully qualified name and the constructor's Press.BlogCommentResponse name the same
        /// type inside namespace calsalia.com.client.
        /// </summary>
        public Resolvable<List<calsalia.com.client.Press.BlogCommentResponse>> BlogComments { get; }
    }
}
