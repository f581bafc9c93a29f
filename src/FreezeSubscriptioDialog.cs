/*
 * Immutable dialog record whose single field is a UserId, compared by value.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record FreezeSubscriptioDialog(int UserId) : IDialog
{
}
