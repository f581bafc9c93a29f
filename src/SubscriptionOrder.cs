/*
 * Records one subscription order as a read-only snapshot: plan limit and months, promo code id,
 * payment system, time, external transaction id, total price in its currency, paid flag and the
 * user the order is for.
 */
using System;

namespace calsalia.com.client
{
    public class SubscriptionOrder : IHasId
    {
        public int Id { get; }
        public SubscriptionLimit Limit { get; }
        public int Months { get; }
        public int PromoCodeId { get; }
        public PaymentSystem PaymentSystem { get; }
        public DateTime Date { get; }
        public string TransactionId { get; }
        /// <summary>
        /// A decimal paired with Currency, so the figure is in that currency and not necessarily in
        /// USD.
        /// </summary>
        public decimal TotalPrice { get; }
        public bool IsPaid { get; }
        public Currency Currency { get; }
        public int TargetUserId { get; }

        /// <summary>
        /// Takes eleven positional arguments; months, promoCodeId and targetUserId are all int, so
        /// a misordered call can still compile.
        /// </summary>
        public SubscriptionOrder(int id,
                            SubscriptionLimit limit,
                            int months,
                            int promoCodeId,
                            PaymentSystem paymentSystem,
                            DateTime date,
                            string transactionId,
                            decimal totalPrice,
                            bool isPaid,
                            Currency currency,
                            int targetUserId)
        {
            this.Id = id;
            this.Limit = limit;
            this.Months = months;
            this.PromoCodeId = promoCodeId;
            this.PaymentSystem = paymentSystem;
            this.Date = date;
            this.TransactionId = transactionId;
            this.TotalPrice = totalPrice;
            this.IsPaid = isPaid;
            this.Currency = currency;
            this.TargetUserId = targetUserId;
        }
    }
}
