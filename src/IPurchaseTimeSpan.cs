namespace calsalia.com.client;

/// <summary>
/// The period a subscription is bought for.
/// </summary>
public interface IPurchaseTimeSpan
{
}
