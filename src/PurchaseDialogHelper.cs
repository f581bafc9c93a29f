/*
 * Extension methods that drive the subscription purchase flow on immutable `App` and
 * `PurchaseDialog` state. They open the purchase dialog, load prices over GraphQL, move to
 * checkout, place the order and do the price arithmetic. Every state change is a `with` copy, and
 * each server call is a `Request` that pairs an operation with onSuccess and onError reducers that
 * later fold the response into the state. The dialog works on a `PurchaseDialog` that
 * `GetPurchaseDialog` assembles from the `AppPurchaseDialog` page model and the App-wide caches.
 * `TranslatePurchaseDialog` then writes those caches back into `App` and rewraps the dialog's
 * request so its reducers run against `App`.
 */
using System.Collections.Immutable;
using GraphQL.Client;
using Microsoft.Extensions.Logging;

namespace calsalia.com.client;

public static class PurchaseDialogHelper
{
    /// <summary>
    /// Sets the limit and merges the price query, when `Queries` yields one, into the request
    /// already pending on the dialog, so earlier queued work is kept rather than replaced.
    /// </summary>
    public static PurchaseDialog NavigateToPurchaseDialog(this PurchaseDialog dialog, SubscriptionLimit limit)
        => dialog with
        {
            Limit = limit,
            Request = dialog.Request.Merge(dialog.Queries(limit))
        };

    /// <summary>
    /// Yields nothing once the limit's prices are resolved, so reopening the dialog does not fetch them again.
    /// </summary>
    private static IEnumerable<Request<PurchaseDialog>> Queries(this PurchaseDialog dialog, SubscriptionLimit limit)
    {
        if (!dialog.SubscriptionPrices.ContainsKey(limit))
        {
            yield return dialog.PriceQuery(limit);
        }
    }

    /// <summary>
    /// Asks for both prices, the active promotion and the rate in one operation. On success it
    /// stores the prices under `limit` and replaces the promotion and rate. On error only form
    /// errors change, so `SubscriptionPrices` still lacks the limit and a later `Queries` call
    /// issues the query again.
    /// </summary>
    private static Request<PurchaseDialog> PriceQuery(this PurchaseDialog dialog, SubscriptionLimit limit) 
        => new
        (
            operation: new object[]
            {
                $"subscriptionYearlyPrice(limit: {limit})",
                $"subscriptionMonthlyPrice(limit: {limit})",
                "activePromotion { ... promotion }",
                "eurToUsdRate",
            }.Merge(),
            onSuccess: (response, dialog) => dialog with
            {
                SubscriptionPrices = dialog.SubscriptionPrices.SetItem(limit,
                    new SubscriptionPrice(response.GetRootQueryResponse().SubscriptionMonthlyPrice.Value,
                        response.GetRootQueryResponse().SubscriptionYearlyPrice.Value)),
                ActivePromotion = response.GetRootQueryResponse().ActivePromotion,
                EurToUsdRate = response.GetRootQueryResponse().EurToUsdRate
            },
            onError: (response, dialog) => dialog with
            {
                FormErrors = response.GetFormErrors()
            });

    /// <summary>
    /// Unlike the dialog's query, this one is sent even when the prices are cached, and it also
    /// fetches the payment-system fee and the VAT fee. Fees are cached per payment system. A
    /// failure navigates to an error location instead of setting form errors.
    /// </summary>
    public static App NavigateToSubscriptionCheckout(this App app, SubscriptionCheckoutLocator locator)
        => app with
        {
            Locator = locator,
            Request = app.Request.Merge(new Request<App>(
                new object[]
                    {
                       $"subscriptionYearlyPrice(limit: {locator.Limit})",
                       $"subscriptionMonthlyPrice(limit: {locator.Limit})",
                        $"paymentSystemFee(paymentSystem: {locator.PaymentSystem})".WithSelection("... fee"),
                        "vatFee".WithSelection("... fee"),
                        "activePromotion { ... promotion }",
                        "eurToUsdRate"
                    }
                    .Merge(),
                onSuccess: (response, app) => app with
                {
                    SubscriptionPrices = app.SubscriptionPrices.SetItem(locator.Limit,
                        new SubscriptionPrice(response.GetRootQueryResponse().SubscriptionMonthlyPrice.Value,
                            response.GetRootQueryResponse().SubscriptionYearlyPrice.Value)),
                    PaymentSystemFees = app.PaymentSystemFees.SetItem(locator.PaymentSystem, response.GetRootQueryResponse().PaymentSystemFee.Value),
                    VatFee = response.GetRootQueryResponse().VatFee.Value.ToResolvable(),
                    ActivePromotion = response.GetRootQueryResponse().ActivePromotion,
                    EurToUsdRate = response.GetRootQueryResponse().EurToUsdRate
                },
                onError: (response, app) => app.NavigateTo(new ErrorLocation(response.GetSingleErrorOrUnknown())))
            )
        };
    
    /// <summary>
    /// Opens the dialog on the locator's limit, keeping the other choices of a dialog that is open
    /// already, and loads what its price needs.
    /// </summary>
    public static App OpenPurchaseDialog(this App app, PurchaseDialogLocator locator, AppPurchaseDialog previous)
    {
        // Reuses the previous dialog's choices when one is given, otherwise starts from the
        // default for the locator's limit. The locator is set first so the rebuilt dialog below
        // reads the updated App.
        var opened = app with { Locator = locator, CurrentPageModel = previous ?? AppPurchaseDialog.Default(locator.Limit) };

        // Rebuilds the dialog from the page model and caches, switches it to the locator's limit
        // (which may queue the price query), then writes the result back into App.
        return opened.TranslatePurchaseDialog(opened.CurrentPageModel.VerifyType<AppPurchaseDialog>().GetPurchaseDialog(opened).NavigateToPurchaseDialog(locator.Limit));
    }

    /// <summary>
    /// Sends the order of the checkout. Paying is up to the billing service; its answer comes back
    /// as a toast.
    /// </summary>
    public static App CreateSubscriptionOrder(this App app, SubscriptionCheckoutLocator locator) =>
        app with
        {
            Request = new Request<App>(
                OperationHelper.ToMutationWithEmptySelection(
                    $"CreateSubscriptionOrder(limit: {locator.Limit}, months: {(locator.TimeSpan is MonthlyPurchaseTimeSpan monthly ? monthly.Months : 12)}, " +
                    $"yearly: {(locator.TimeSpan is YearlyPurchaseTimeSpan ? "true" : "false")}, " +
                    $"paymentSystem: {locator.PaymentSystem}, currency: {locator.Currency})"),
                onSuccess: (response, app) => app.AddSuccessToast("The order has been paid"),
                onError: (response, app) => app.AddErrorResponseToast(response))
        };

    /// <summary>
    /// Lifts a dialog action into an App command; the dialog is rebuilt when the command runs, so a
    /// late response is applied to the App state current at that time.
    /// </summary>
    public static IAction<App> TranslatePurchaseDialogAction(this IAction<PurchaseDialog> action)
    {
        return new Command<App>(app =>
        {
            var dialog = action.Reduce(app.CurrentPageModel.VerifyType<AppPurchaseDialog>().GetPurchaseDialog(app));
            return app.TranslatePurchaseDialog(dialog);
        });
    }

    /// <summary>
    /// Dialog-only choices travel inside the `AppPurchaseDialog` page model, while the shared
    /// caches are copied onto App. Only a `Request&lt;PurchaseDialog&gt;` is rewrapped; any other
    /// request on the dialog, such as `NullRequest` after clearing a promo code, leaves the App's
    /// current request in place.
    /// </summary>
    public static App TranslatePurchaseDialog(this App app, PurchaseDialog newDialog)
    {
        return app with
        {
            CurrentPageModel = newDialog.AppPurchaseDialog,
            PromoCodeStatuses = newDialog.PromoCodeStatuses,
            TargetUserStatuses = newDialog.TargetUserStatuses,
            PaymentSystemFees = newDialog.PaymentSystemFees,
            SubscriptionPrices = newDialog.SubscriptionPrices,
            VatFee = newDialog.VatFee,
            ActivePromotion = newDialog.ActivePromotion,
            EurToUsdRate = newDialog.EurToUsdRate,
            Request = newDialog.Request is Request<PurchaseDialog> purchaseDialogRequest
                ? purchaseDialogRequest.TranslateRequest(TranslatePurchaseDialogAction)
                : app.Request
        };
    }

    /// <summary>
    /// Combines the page model's user choices and form errors with App-wide data. The user is
    /// unresolved unless `TryGetUser` finds it, and the affiliate is unresolved unless both the
    /// current user and affiliate are resolved.
    /// </summary>
    public static PurchaseDialog GetPurchaseDialog(this AppPurchaseDialog dialog, App app) => new(
            dialog.Limit,
            dialog.Currency,
            dialog.TimeSpan,
            dialog.PromoCode,
            dialog.TargetUser,
            dialog.PaymentSystem,
            dialog.IsAgreedWithLicenseTerms,
            app.Request,
            app.Logger,
            dialog.FormErrors,
            app.PromoCodeStatuses,
            app.TargetUserStatuses,
            app.PaymentSystemFees,
            app.SubscriptionPrices,
            app.VatFee,
            app.TryGetUser(app.UserId, out var user) ? user.ToResolvable() : Resolvable<User>.Unresolved,
            app.IsCurrentUserResolved && app.IsCurrentAffiliateResolved ? app.GetCurrentAffiliate().ToResolvable() : Resolvable<Affiliate>.Unresolved,
            app.ActivePromotion,
            app.EurToUsdRate
        );

    /// <summary>
    /// A non-blank code replaces the dialog's request with a status query, sent even if a status
    /// for that code is cached; the answer is stored under the exact code string. A null or blank
    /// code clears the code, drops the request and resets form errors.
    /// </summary>
    public static PurchaseDialog OnPromoCodeChanged(this PurchaseDialog dialog, string? newPromoCode)
    {
        return (!newPromoCode.IsNullOrWhitespace()
            ? dialog with
            {
                PromoCode = newPromoCode,
                Request = new Request<PurchaseDialog>(
                    operation: ("promoCodeStatus(promoCodeString: " + newPromoCode.Quoted() + ")").WithSelection(
                        "... on AcceptedPromoCodeStatus { discount } ... on DeclinedPromoCodeStatus { reason }").ToQueryOperation(),
                    onSuccess: (response, dialog) => dialog with
                    {
                        PromoCodeStatuses = dialog.PromoCodeStatuses.SetItem(newPromoCode, response.GetData<RootQueryResponse>().PromoCodeStatus.Value)
                    },
                    onError: (response, dialog) => dialog with
                    {
                        FormErrors = response.GetFormErrors()
                    })
            }
            : dialog with
            {
                PromoCode = null,
                Request = NullRequest.Instance,
                FormErrors = FormErrors.Default
            }
        ).Verify();
    }

    /// <summary>
    /// Only records the choice; fees for the new payment system are fetched later by
    /// `NavigateToSubscriptionCheckout`.
    /// </summary>
    public static PurchaseDialog OnSelectedPaymentOptionChanged(this PurchaseDialog dialog, PaymentSystem newSystem, Currency newCurrency)
    {
        return dialog with
        {
            PaymentSystem = newSystem,
            Currency = newCurrency
        };
    }

    /// <summary>
    /// Checkout requires the license agreement; without it the App stays on the dialog with a
    /// single form error and no request is queued.
    /// </summary>
    public static App ProceedToCheckout(this App app)
    {
        var purchaseDialog = app.CurrentPageModel.VerifyType<AppPurchaseDialog>().GetPurchaseDialog(app);
        if (!purchaseDialog.IsAgreedWithLicenseTerms)
        {
            return app.ReplaceCurrentPageModel((purchaseDialog with
            {
                FormErrors = FormHelper.ToSingleFormError("Please, agree with out terms and conditions")
            }).AppPurchaseDialog);
        }
        return app.NavigateToSubscriptionCheckout(purchaseDialog.CheckoutLocator);
    }

    /// <summary>
    /// Clears errors, for example before the user retries.
    /// </summary>
    public static PurchaseDialog RemoveFormErrors(this PurchaseDialog dialog) => dialog with
    {
        FormErrors = FormErrors.Default
    };

    /// <summary>
    /// Yearly uses the yearly price as is; monthly multiplies the converted monthly price by the
    /// months. For example, 10 USD monthly for 3 months in euros at a rate of 1.25 gives 10 / 1.25
    /// × 3 = 24. Any other time span throws.
    /// </summary>
    public static decimal GetTotalPrice(this IPurchaseTimeSpan timeSpan, SubscriptionPrice subscriptionPrice,
        Currency currency, decimal eurToUsdRate)
    {
        return timeSpan switch
        {
            YearlyPurchaseTimeSpan => subscriptionPrice.YearlyPrice.ConvertDollar(currency.VerifyIsEurOrUsd(), eurToUsdRate),
            MonthlyPurchaseTimeSpan t => subscriptionPrice.MonthlyPrice.ConvertDollar(currency.VerifyIsEurOrUsd(), eurToUsdRate) * t.Months,
            _ => throw new NotImplementedException(timeSpan.GetType().Name)
        };
    }

    /// <summary>
    /// Counts a year as 12 monthly prices, so with 10 monthly and 100 yearly this returns 120 while
    /// `GetTotalPrice` returns 100; for monthly spans both methods agree.
    /// </summary>
    public static decimal GetTotalPriceBeforeDiscount(this IPurchaseTimeSpan timeSpan,
        SubscriptionPrice subscriptionPrice, Currency currency, decimal eurToUsdRate)
    {
        return timeSpan switch
        {
            YearlyPurchaseTimeSpan =>
                subscriptionPrice.MonthlyPrice.ConvertDollar(currency.VerifyIsEurOrUsd(), eurToUsdRate) * 12,
            MonthlyPurchaseTimeSpan t => subscriptionPrice.MonthlyPrice.ConvertDollar(currency.VerifyIsEurOrUsd(), eurToUsdRate) * t.Months,
            _ => throw new NotImplementedException(timeSpan.GetType().Name)
        };
    }

    /// <summary>
    /// Prices are in dollars; any other target divides by the rate, so 12 USD at 1.2 gives 10 EUR.
    /// A zero rate throws `DivideByZeroException` for non-dollar targets.
    /// </summary>
    public static decimal ConvertDollar(this decimal value, Currency to, decimal currencyToUsd) => to is Currency.Dollar ? value : value / currencyToUsd;

    /// <summary>
    /// Fees compound: each fee's amount is taken from the running total, which already includes
    /// earlier fees, so their order matters. With no fees the amount is returned unchanged.
    /// </summary>
    public static decimal GetAmountAfterFees(this decimal amount, params Fee[] fees)
    {
        var result = amount;
        foreach (var fee in fees)
        {
            result += fee.GetTotalAmount(result);
        }

        return result;
    }

    /// <summary>
    /// Prefixes the currency symbol to the amount rounded to two decimals.
    /// </summary>
    public static string ToAmountString(this decimal amount, Currency currency)
    {
        return $"{GraphQLProtocolHelper.GetSymbol(currency)}{amount.Rounded(2)}";
    }

    /// <summary>
    /// Checks the cached prices for the limit, the VAT fee and the fee for the payment system
    /// before an invoice is built from them.
    /// </summary>
    public static bool IsSubscriptionInvoiceResolved(this App app, SubscriptionLimit limit, PaymentSystem paymentSystem) => app.SubscriptionPrices.ContainsKey(limit) && app.VatFee.IsResolved && app.PaymentSystemFees.ContainsKey(paymentSystem);

    /// <summary>
    /// `basePrice` is the span total after the promotion percent, or after 0 when there is no
    /// promotion; `basePriceBeforeDiscount` applies neither the promotion nor the yearly rate. For
    /// example, yearly at 100 with 10 monthly and 20% off gives 80 against 120.
    /// </summary>
    public static SubscriptionInvoice GetSubscriptionInvoice(this SubscriptionCheckoutLocator locator, App app)
    {
        return new(
            locator.Limit,
            locator.PaymentSystem,
            locator.Currency,
            locator.TimeSpan,
            basePrice: locator.TimeSpan.GetTotalPrice(app.GetSubscriptionPrice(locator.Limit), locator.Currency, app.EurToUsdRate.Value)
                .GetPriceAfterDiscount(app.ActivePromotion.Value?.DiscountPercent ?? 0d),
            basePriceBeforeDiscount: locator.TimeSpan.GetTotalPriceBeforeDiscount(app.GetSubscriptionPrice(locator.Limit), locator.Currency, app.EurToUsdRate.Value),
            paymentSystemFee: app.GetPaymentSystemFee(locator.PaymentSystem),
            vatFee: app.VatFee.Value
        );
    }

    /// <summary>
    /// A null promotion means no discount.
    /// </summary>
    public static decimal GetPriceAfterDiscount(this decimal price, Promotion? activePromotion)
        => price.GetPriceAfterDiscount(activePromotion?.DiscountPercent ?? 0d);

    /// <summary>
    /// Converts a percent to a factor, so 25 gives price × 0.75.
    /// </summary>
    public static decimal GetPriceAfterDiscount(this decimal price, double discountPercent) =>
        price * (decimal.One - (decimal)discountPercent / 100);

    /// <summary>
    /// Only dollar and euro pass, because `ConvertDollar` handles conversion with a single rate;
    /// any other currency throws.
    /// </summary>
    public static Currency VerifyIsEurOrUsd(this Currency currency)
    {
        if (currency is not Currency.Dollar and not Currency.Euro)
        {
            throw new InvalidOperationException($"Expecting a eur or usd but was {currency}");
        }
        return currency;
    }
}
