/*
 * Immutable dialog record carrying one UserId; use `with` to derive changed copies.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record EnableSmallPaymentsDialog(int UserId) : IDialog;
