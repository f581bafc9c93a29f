/*
 * Models an affiliate account as returned to the client. Payout settings, website, contacts,
 * permission flags and a commission rate are held directly. Totals, counts, paged purchases,
 * payouts and entries, promo codes, the balance and the owning user are each wrapped in
 * Resolvable. All values are assigned once in the constructor and exposed read-only;
 * IsPurchasesResolved is the only member that inspects a wrapper. The User link and
 * UserResponse.Affiliate refer to each other's types, so code that walks both can loop unless it
 * stops.
 */
using System;
using GraphQL.Client;
using System.Collections.Immutable;

namespace calsalia.com.client
{
    public class AffiliateResponse
    {
        public int Id { get; }
        public int UserId { get; }
        public PaymentSystem PayoutPaymentSystem { get; }
        public string PayoutAccount { get; }
        public string WebsiteUrl { get; }
        public string Contacts { get; }
        public DateTime DateRegistered { get; }
        /// <summary>
        /// An int here, unlike the decimal commission totals below and the decimal per-purchase
        /// Comission.
        /// </summary>
        public int Comission { get; }
        public bool IsPaymentForOtherUsersAllowed { get; }
        public bool IsPaymentToCalsaLiaBalanceAllowed { get; }
        /// <summary>
        /// Id of the linked balance. The balance object itself is in CalsaLiaBalance once resolved.
        /// </summary>
        public int CalsaLiaBalanceId { get; }
        public Resolvable<decimal> UnpaidComission { get;  }
        public Resolvable<decimal> LifetimeComission { get; }
        public Resolvable<int> AffiliatedUserCount { get; }
        public Resolvable<int> UniqueEntryCount { get; }
        /// <summary>
        /// Purchases, Payouts and Entries arrive as CollectionSpan pages, whereas PromoCodes
        /// arrives as a whole ImmutableList.
        /// </summary>
        public Resolvable<CollectionSpan<AffiliatePurchaseResponse>> Purchases { get; }
        public Resolvable<CollectionSpan<AffiliatePayout>> Payouts { get; }
        public Resolvable<CollectionSpan<AffiliateEntry>> Entries { get; }
        public Resolvable<ImmutableList<PromoCode>> PromoCodes { get; }
        public Resolvable<CalsaLiaBalanceResponse> CalsaLiaBalance { get; }
        public Resolvable<UserResponse> User { get; }

        /// <summary>
        /// Assigns all 21 arguments positionally. Adjacent same-typed ones would still compile if
        /// swapped: payoutAccount, websiteUrl and contacts; the two permission bools; the two
        /// decimal resolvables; the two int resolvables. Call sites must keep this order.
        /// </summary>
        public AffiliateResponse(int id,
                                int userId,
                                PaymentSystem payoutPaymentSystem,
                                string payoutAccount,
                                string websiteUrl,
                                string contacts,
                                DateTime dateRegistered,
                                int comission,
                                bool isPaymentForOtherUsersAllowed,
                                bool isPaymentToCalsaLiaBalanceAllowed,
                                int calsaLiaBalanceId,
                                Resolvable<decimal> unpaidComission,
                                Resolvable<decimal> lifetimeComission,
                                Resolvable<int> affiliatedUserCount,
                                Resolvable<int> uniqueEntryCount,
                                Resolvable<CollectionSpan<AffiliatePurchaseResponse>> purchases,
                                Resolvable<CollectionSpan<AffiliatePayout>> payouts,
                                Resolvable<CollectionSpan<AffiliateEntry>> entries,
                                Resolvable<ImmutableList<PromoCode>> promoCodes,
                                Resolvable<CalsaLiaBalanceResponse> calsaLiaBalance,
                                Resolvable<UserResponse> user)
        {
            this.Id = id;
            this.UserId = userId;
            this.PayoutPaymentSystem = payoutPaymentSystem;
            this.PayoutAccount = payoutAccount;
            this.WebsiteUrl = websiteUrl;
            this.Contacts = contacts;
            this.DateRegistered = dateRegistered;
            this.Comission = comission;
            this.IsPaymentForOtherUsersAllowed = isPaymentForOtherUsersAllowed;
            this.IsPaymentToCalsaLiaBalanceAllowed = isPaymentToCalsaLiaBalanceAllowed;
            this.CalsaLiaBalanceId = calsaLiaBalanceId;
            this.UnpaidComission = unpaidComission;
            this.LifetimeComission = lifetimeComission;
            this.AffiliatedUserCount = affiliatedUserCount;
            this.UniqueEntryCount = uniqueEntryCount;
            this.Purchases = purchases;
            this.Payouts = payouts;
            this.Entries = entries;
            this.PromoCodes = promoCodes;
            this.CalsaLiaBalance = calsaLiaBalance;
            this.User = user;
        }

        /// <summary>
        /// Reads Purchases.IsResolved on each access instead of caching it, so it follows the
        /// wrapper's current state.
        /// </summary>
        public bool IsPurchasesResolved => Purchases.IsResolved;
    }
}
