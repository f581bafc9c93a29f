/*
 * Describes one commission-bearing purchase made through an affiliate: the amount and currency
 * with a USD ratio, payout and refund flags, the buyer email, the plan limit, the promo code and a
 * resolvable link to the subscription payment behind it.
 */
using System;
using GraphQL.Client;

namespace calsalia.com.client
{
    public class AffiliatePurchaseResponse : IHasId
    {
        public int SubscriptionPaymentId { get; }
        public DateTime Date { get; }
        public decimal Comission { get; }
        public bool IsPayouted { get; }
        public Currency Currency { get; }
        /// <summary>
        /// Stored as double while Comission is decimal, so any arithmetic that mixes the two needs
        /// an explicit cast.
        /// </summary>
        public double CurrencyToUsdRatio { get; }
        public string TargetUserEmail { get; }
        public SubscriptionLimit Limit { get; }
        public bool IsRefunded { get; } 
        public string PromoCodeString { get; }
        public Resolvable<SubscriptionPayment> Payment { get;  }

        public AffiliatePurchaseResponse(int subscriptionPaymentId, DateTime date, decimal comission, bool isPayouted, Currency currency, double currencyToUsdRatio, string targetUserEmail, SubscriptionLimit limit, bool isRefunded, string promoCodeString, Resolvable<SubscriptionPayment> payment)
        {
            this.SubscriptionPaymentId = subscriptionPaymentId;
            this.Date = date;
            this.Comission = comission;
            this.IsPayouted = isPayouted;
            this.Currency = currency;
            this.CurrencyToUsdRatio = currencyToUsdRatio;
            this.TargetUserEmail = targetUserEmail;
            this.Limit = limit;
            this.IsRefunded = isRefunded;
            this.PromoCodeString = promoCodeString;
            this.Payment = payment;
        }

        /// <summary>
        /// Satisfies IHasId by returning SubscriptionPaymentId, so this record has no id of its
        /// own.
        /// </summary>
        public int Id => SubscriptionPaymentId;
    }
}
