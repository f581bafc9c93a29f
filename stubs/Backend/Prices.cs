// Stand-in backend: the subscription prices, fees and promotion of the real backend, read from
// appsettings.json, and the answers of its promo code check.
using System.Globalization;
using GraphQL;

namespace Backend;

/// <summary>
/// A fee of a flat amount and a percent (on a 0–100 scale) of the amount it is charged on.
/// </summary>
public class Fee
{
    public decimal FlatFee { get; init; }
    public decimal PercentFee { get; init; }

    /// <summary>
    /// The amount with this fee added, e.g. 100 at 2.9 percent and flat 0.30 gives 103.20.
    /// </summary>
    public decimal AddTo(decimal amount) => amount + amount * PercentFee / 100 + FlatFee;
}

/// <summary>
/// A discount for everyone until DateEndUtc; DiscountPercent is on a 0–100 scale.
/// </summary>
public record Promotion(string Title, double DiscountPercent, DateTime DateEndUtc);

/// <summary>
/// What the promo code check answers: AcceptedPromoCodeStatus or DeclinedPromoCodeStatus of the
/// PromoCodeStatus union.
/// </summary>
public interface IPromoCodeStatus
{
}

/// <summary>
/// Discount is a fraction: a promo code of 15 percent gives 0.15.
/// </summary>
public record AcceptedPromoCodeStatus(double Discount) : IPromoCodeStatus;

public record DeclinedPromoCodeStatus(string Reason) : IPromoCodeStatus;

public class Prices
{
    private readonly IConfiguration _configuration;

    public Prices(IConfiguration configuration) => _configuration = configuration;

    public decimal EurToUsdRate => _configuration.GetValue<decimal>("EurToUsdRate");

    public Fee VatFee => _configuration.GetSection("VatFee").Get<Fee>() ?? throw new ExecutionError("No VAT is set");

    public decimal MonthlyPrice(SubscriptionLimit limit) => Price(limit, "Monthly");

    public decimal YearlyPrice(SubscriptionLimit limit) => Price(limit, "Yearly");

    public Fee PaymentSystemFee(PaymentSystem paymentSystem) =>
        _configuration.GetSection($"PaymentSystemFees:{paymentSystem}").Get<Fee>()
        ?? throw new ExecutionError($"No fee is set for {paymentSystem}");

    /// <summary>
    /// The promotion of the settings until its end; null after it.
    /// </summary>
    public Promotion ActivePromotion
    {
        get
        {
            var section = _configuration.GetSection("ActivePromotion");

            if (!section.Exists())
                return null;

            var dateEndUtc = DateTime.Parse(section["DateEndUtc"], CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            return dateEndUtc > DateTime.UtcNow
                ? new Promotion(section["Title"], section.GetValue<double>("DiscountPercent"), dateEndUtc)
                : null;
        }
    }

    /// <summary>
    /// As the client's invoice counts it: a yearly purchase takes the yearly price and other spans the
    /// monthly price times the months, in the currency; then the active promotion's discount; then
    /// the payment system's fee and VAT, each on the running total; rounded to cents.
    /// </summary>
    public decimal TotalPrice(SubscriptionLimit limit, int months, bool yearly, PaymentSystem paymentSystem, Currency currency)
    {
        var price = yearly ? YearlyPrice(limit) : MonthlyPrice(limit) * months;
        price = currency switch
        {
            Currency.Dollar => price,
            Currency.Euro => price / EurToUsdRate,
            _ => throw Errors.Field("Currency", "Only dollars and euros are accepted")
        };
        price *= decimal.One - (decimal)(ActivePromotion?.DiscountPercent ?? 0) / 100;
        price = VatFee.AddTo(PaymentSystemFee(paymentSystem).AddTo(price));
        return Math.Round(price, 2);
    }

    private decimal Price(SubscriptionLimit limit, string span)
    {
        var section = _configuration.GetSection($"SubscriptionPrices:{limit}:{span}");
        return section.Exists() ? section.Get<decimal>() : throw new ExecutionError($"No {span.ToLowerInvariant()} price is set for {limit}");
    }
}
