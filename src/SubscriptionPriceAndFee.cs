/*
 * Holds a monthly and yearly subscription price, and a fee made of a flat part and a percent part
 * that GetTotalAmount applies to an amount.
 */
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Web;
using System.Collections.Immutable;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace calsalia.com.client
{
    public class SubscriptionPrice
    {
        public decimal MonthlyPrice { get; }
        public decimal YearlyPrice { get; }

        public SubscriptionPrice(decimal monthlyPrice, decimal yearlyPrice)
        {
            MonthlyPrice = monthlyPrice;
            YearlyPrice = yearlyPrice;
        }
    }

    public class Fee
    {
        public decimal FlatFee { get; }
        /// <summary>
        /// Given in percent units, so 2.5 means 2.5 percent; GetTotalAmount divides by 100.
        /// </summary>
        public decimal PercentFee { get; }

        public Fee(decimal flatFee, decimal percentFee)
        {
            FlatFee = flatFee;
            PercentFee = percentFee;
        }

        public bool IsZero =>
            (FlatFee == 0 && PercentFee == 0);

        public bool HasFlatFee =>
            (FlatFee != 0);

        public bool HasPercentFee =>
            (PercentFee != 0);

        public decimal GetTotalAmount(decimal amount)
        {
            // Returns the fee alone, not the amount plus fee: amount 200, percent 2.5, flat 0.30
            // gives 200 * 2.5 / 100 + 0.30 = 5.30.
            return amount * PercentFee / 100 + FlatFee;
        }
    }
}
