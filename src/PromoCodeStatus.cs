/*
 * Promo code outcomes as records: an accepted code carries a discount, a declined code carries a
 * reason.
 */
namespace calsalia.com.client
{
    public record AcceptedPromoCodeStatus(double Discount) : IPromoCodeStatus;
    public record DeclinedPromoCodeStatus(string Reason) : IPromoCodeStatus;
}
