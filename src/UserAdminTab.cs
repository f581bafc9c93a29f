/*
 * Lists the user admin tabs, from tools and user data through subscription and affiliate records
 * to the balance and its transactions.
 */
namespace calsalia.com.client;

public enum UserAdminTab {
    Tools,
    User,
    Subscription,
    SubscriptionPayments,
    SubscriptionOrders,
    SubscriptionExtensions,
    SubscriptionFreezes,
    SubscriptionRefunds,
    Affiliate,
    AffiliatePurchases,
    AffiliatePayouts,
    AffiliateEntries,
    PromoCodes,
    AffiliateLinks,
    CalsaLiaBalance,
    CalsaLiaBalanceTransactions
}
