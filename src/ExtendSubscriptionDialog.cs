/*
 * Immutable dialog record holding only a UserId, with value-based equality and hashing.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record ExtendSubscriptionDialog(int UserId) : IDialog
{
}
