/*
 * Declares three positional record types implementing IDialog, each holding only a user id;
 * records compare by value.
 */
using CSharpSerializer;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client;


public record OpenCalsaLiaBalanceDialog(int UserId) : IDialog;
public record DisableCalsaLiaBalanceDialog(int UserId) : IDialog;
public record AddSubtractCalsaLiaBalanceDialog(int UserId) : IDialog;
