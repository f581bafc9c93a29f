/*
 * Pairs one page of affiliate entries with the selected page number.
 */
using GraphQL.Client;

namespace calsalia.com.client
{
    public class AffiliateEntries
    {
        public Resolvable<CollectionSpan<AffiliateEntry>> Entries { get; }
        public int SelectedPageNumber { get; }
    }
}
