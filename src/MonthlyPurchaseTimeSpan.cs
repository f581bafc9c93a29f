/*
 * Purchase period counted in whole months, with shared one-month and twelve-month instances; the
 * count is fixed at construction.
 */
namespace calsalia.com.client
{
    public class MonthlyPurchaseTimeSpan : IPurchaseTimeSpan
    {
        public static MonthlyPurchaseTimeSpan SingleMonth = new MonthlyPurchaseTimeSpan(1);

        public static MonthlyPurchaseTimeSpan TwelveMonths = new MonthlyPurchaseTimeSpan(12);

        public int Months { get; }

        public MonthlyPurchaseTimeSpan(int months)
        {
            Months = months;
        }
    }
}
