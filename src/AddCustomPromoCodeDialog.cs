/*
 * Immutable dialog record carrying only a UserId; equality and hashing come from that id.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record AddCustomPromoCodeDialog(int UserId) : IDialog;
