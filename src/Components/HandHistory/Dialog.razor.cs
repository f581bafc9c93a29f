using CSharpSerializer;
using calsalia.com.client.Models.Auth;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.HandHistory;


/// <summary>
/// Records compare by value, so two requests for one user are equal.
/// </summary>
public record OpenCalsaLiaBalanceDialog(int UserId) : IDialog;
public record DisableCalsaLiaBalanceDialog(int UserId) : IDialog;
public record AddSubtractCalsaLiaBalanceDialog(int UserId) : IDialog;
