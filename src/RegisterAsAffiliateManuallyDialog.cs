/*
 * Immutable dialog record carrying only a UserId, compared and hashed by that value.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record RegisterAsAffiliateManuallyDialog(int UserId) : IDialog;
