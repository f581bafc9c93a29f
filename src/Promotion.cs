using GraphQL.Client;

namespace calsalia.com.client;

/// <summary>
/// A discount for everyone until DateEndUtc; DiscountPercent is on a 0–100 scale.
/// </summary>
public record Promotion(string Title, double DiscountPercent, DateTime DateEndUtc);

/// <summary>
/// An affiliate's promo code; Discount is on a 0–100 scale.
/// </summary>
public record PromoCode(int Id, string PromoCodeString, double Discount) : IHasId;

/// <summary>
/// What the backend says of a typed promo code: AcceptedPromoCodeStatus or DeclinedPromoCodeStatus.
/// </summary>
public interface IPromoCodeStatus
{
}

/// <summary>
/// What the backend says of the user a subscription is bought for.
/// </summary>
public interface ITargetUserStatus
{
}

/// <summary>
/// An order as the backend sends it, with its promo code when it has one.
/// </summary>
public record SubscriptionOrderResponse(int Id, SubscriptionLimit Limit, int Months, int PromoCodeId, Resolvable<PromoCode> PromoCode,
    PaymentSystem PaymentSystem, DateTime Date, string TransactionId, decimal TotalPrice, bool IsPaid, int TargetUserId, Currency Currency) : IHasId;

/// <summary>
/// The twitterSettings root field; no file reads any of its fields.
/// </summary>
public class TwitterSettingsResponse
{
}
