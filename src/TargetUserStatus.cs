/*
 * Memberless records mark a target user as accepted or declined, and two instances of the same
 * type compare equal.
 */
namespace calsalia.com.client
{
    public record AcceptedTargetUserStatus() : ITargetUserStatus { }
    public record DeclinedTargetUserStatus() : ITargetUserStatus { }
}
