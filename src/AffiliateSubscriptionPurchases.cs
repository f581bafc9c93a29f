/*
 * Pairs one page of affiliate purchases with the selected page number.
 */
using GraphQL.Client;

namespace calsalia.com.client
{
    public class AffiliateSubscriptionPurchases
    {
        public Resolvable<CollectionSpan<AffiliatePurchaseResponse>> Purchases { get; }
        public int SelectedPageNumber { get; }
    }
}
