/*
 * Gives each balance transaction kind a fixed integer from 1 to 10, so every member has an
 * explicit value rather than a default one.
 */
namespace calsalia.com.client;

public enum CalsaLiaBalanceTransactionTypes {
    AffiliateSubscriptionPurchase = 1,
    AffiliatePokerMasterSubscriptionPurchase = 2,
    UserSubscriptionPurchase = 3,
    UserPokerMasterSubscriptionPurchase = 4,
    Withdraw = 5,
    Refill = 6,
    AffiliatePayout = 7,
    EnterpriseAccountSubscriptionPurchase = 8,
    RefundPayoutedAffiliatedPurchase = 9,
    SubscriptionRefund = 10
}
