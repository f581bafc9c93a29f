/*
 * Immutable dialog record whose only data is a UserId, compared by value.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record EnablePaymentForOtherUsersDialog(int UserId) : IDialog;
