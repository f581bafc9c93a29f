/*
 * Immutable dialog record holding a single UserId, with value-based equality.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record UnfreezeSubscriptionDialog(int UserId) : IDialog
{
}
