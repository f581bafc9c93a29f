/*
 * Immutable dialog record holding just a UserId; two instances with equal ids are equal.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record ConvertSubscriptionDialog(int UserId) : IDialog
{
}
