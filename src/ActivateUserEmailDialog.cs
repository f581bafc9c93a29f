/*
 * Immutable dialog record whose only data is the target user's id; records with equal UserId
 * compare equal.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record ActivateUserEmailDialog(int UserId) : IDialog;
