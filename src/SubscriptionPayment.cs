/*
 * Records one subscription payment as read-only data: who paid, for which order, when, and whether
 * it was refunded.
 */
using System;
using GraphQL.Client;

namespace calsalia.com.client
{
    public class SubscriptionPayment : IHasId
    {
        public int Id { get; }
        public int UserId { get; }
        /// <summary>
        /// Tags this property with the name "Order Id" through the Name attribute, the only
        /// property in this class given one.
        /// </summary>
        [Name("Order Id")]
        public int SubscriptionOrderId { get; }
        public DateTime Date { get; }
        public bool IsRefunded { get; }

        public SubscriptionPayment(int id,
                            int userId,
                            int subscriptionOrderId,
                            DateTime date,
                            bool isRefunded)
        {
            this.Id = id;
            this.UserId = userId;
            this.SubscriptionOrderId = subscriptionOrderId;
            this.Date = date;
            this.IsRefunded = isRefunded;
        }
    }
}
