/*
 * Holds one affiliate entry as a mutable record of the user, the affiliate ids, the time, the
 * referrer, the IP address, the guest id and a new-entry flag.
 */
using System;

namespace calsalia.com.client
{
    public class AffiliateEntry : IHasDate, IHasId
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int AffiliateId { get; set; }
        public DateTime Date { get; set; }
        public string ReferrerUrl { get; set; }
        public string IpAddress { get; set; }
        public bool IsNewEntry { get; set; }
        public string GuestId { get; set; }
        public int InitialAffiliateId { get; set; }

        /// <summary>
        /// Copies each argument into its property in order without checks, so null strings stay
        /// null; affiliateId and initialAffiliateId are both ints, and a swapped pair would still
        /// compile.
        /// </summary>
        public AffiliateEntry(int id, int userId, int affiliateId, DateTime date, string referrerUrl, string ipAddress, bool isNewEntry, string guestId, int initialAffiliateId)
        {
            this.Id = id;
            this.UserId = userId;
            this.AffiliateId = affiliateId;
            this.Date = date;
            this.ReferrerUrl = referrerUrl;
            this.IpAddress = ipAddress;
            this.IsNewEntry = isNewEntry;
            this.GuestId = guestId;
            this.InitialAffiliateId = initialAffiliateId;
        }
    }
}
