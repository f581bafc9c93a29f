/*
 * Payment systems numbered 1 to 5; two of them carry display names.
 */
namespace calsalia.com.client;

public enum PaymentSystem {
    PayPal = 1,
    Skrill = 2,
    [Name("Card")]
    StripeCard = 3,
    [Name("Cryprocurrency")]
    CoinPayments = 4,
    CalsaLiaBalance = 5
}
