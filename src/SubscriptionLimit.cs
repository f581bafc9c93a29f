/*
 * Free is 1, Edge 6 and Pro 7, which leaves 2 through 5 unnamed.
 */
namespace calsalia.com.client;

public enum SubscriptionLimit {
    Free = 1,
    Edge = 6,
    Pro = 7
}
