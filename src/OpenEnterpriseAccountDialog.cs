/*
 * Immutable dialog record with just a UserId; equal ids make equal records.
 */
using System.Runtime.CompilerServices;

namespace calsalia.com.client;

public record OpenEnterpriseAccountDialog(int UserId) : IDialog;
