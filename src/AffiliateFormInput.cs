/*
 * Carries affiliate form input: three text fields checked by DataAnnotations validation, plus the
 * payout payment system.
 */
using System.ComponentModel.DataAnnotations;

namespace calsalia.com.client
{
    public class AffiliateFormInput
    {
        /// <summary>
        /// Required rejects null and, by default, empty or whitespace-only strings, so an empty
        /// argument passed to the constructor fails validation.
        /// </summary>
        [Required]
        public string WebsiteUrl { get; set; } = string.Empty;
        [Required]
        public string Contacts { get; set; } = string.Empty;
        [Required]
        public string PayoutAccount { get; set; } = string.Empty;
        public PaymentSystem PayoutPaymentSystem { get; set; } = PaymentSystem.Skrill;


        public AffiliateFormInput(string websiteUrl, string contacts, string payoutAccount, PaymentSystem paymentSystem)
        {
            this.WebsiteUrl = websiteUrl;
            this.Contacts = contacts;
            this.PayoutAccount = payoutAccount;
            this.PayoutPaymentSystem = paymentSystem;
        }
    }
}
