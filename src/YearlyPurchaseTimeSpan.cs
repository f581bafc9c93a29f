/*
 * Yearly purchase period carrying no data, used through one shared instance.
 */
namespace calsalia.com.client
{
    public class YearlyPurchaseTimeSpan : IPurchaseTimeSpan
    {
        public static YearlyPurchaseTimeSpan Instance = new YearlyPurchaseTimeSpan();
    }
}
