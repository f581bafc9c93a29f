/*
 * Checks the profile, the purchase dialog's price arithmetic and checkout against a backend store.
 * Each test creates a fresh user with a unique email under the store lock and puts that user's
 * session into local storage. The app therefore starts signed in, and any order can be traced to
 * this user alone. Prices collects the text of every price element, and the expected figures
 * follow from the settings in the summary. Some assertions poll because prices and promo checks
 * come back from the backend.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Store = Backend.Store;

namespace calsalia.com.client.Tests;

/// <summary>
/// Prices come from the stand-in's settings: Pro 40 a month or 400 a year, a 10% promotion, 1.1 USD
/// to the euro, PayPal 0.3 + 3.4% and VAT 20%.
/// </summary>
public class PurchaseTests : AppTestContext, IClassFixture<BackendFixture>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly Store _store;
    private readonly Backend.User _user;

    public PurchaseTests(BackendFixture backend) : base(backend.CreateHost())
    {
        _store = backend.Services.GetRequiredService<Store>();
        // The store is shared with the running backend, so the user is created and its session
        // read under the store's lock.
        lock (_store.Lock)
        {
            _user = _store.CreateUser($"buyer{Guid.NewGuid():N}@example.com", "secret1");
            LocalStorageService.LocalStorage = backend.GetSession(_user);
        }
    }

    /// <summary>
    /// Joins all visible prices with spaces, so a Contains check matches a price wherever it is
    /// shown.
    /// </summary>
    private static string Prices(IRenderedComponent<AppRoot> root) => string.Join(" ", root.FindAll(".price").Select(price => price.TextContent));

    [Fact]
    public void Profile_shows_the_subscription_and_copies_the_key()
    {
        var root = Open("/Profile");

        // A new user starts on the Free plan with 31 days left, and the profile shows the serial
        // key.
        root.WaitForAssertion(() => Assert.Contains(_user.Subscription.SerialKey, root.Markup), Wait);
        Assert.Contains("Free", root.Find(".card").TextContent);
        Assert.Contains("31 days", root.Find(".card").TextContent);

        root.InvokeAsync(() => root.FindAll("button").First(button => button.TextContent == "Copy").Click()).Wait();

        // The copy confirmation appears after the clipboard call, and the interop log shows that
        // the serial key was the copied text.
        root.WaitForAssertion(() => Assert.Contains("Copied!", root.Markup));
        Assert.Contains(JSInterop.Invocations, call => call.Identifier == "calsalia.copyToClipboard" && (string)call.Arguments[0] == _user.Subscription.SerialKey);
    }

    [Fact]
    public void Dialog_price_follows_plan_period_currency_promotion_and_promo_code()
    {
        lock (_store.Lock)
            _store.PromoCodes.Add(new(_store.NextId(), 0, "SAVE" + _user.Id, 15));
        var root = Open("/PurchaseDialog/Edge");
        void Plan(string limit) => root.InvokeAsync(() => root.Find(".purchase-dialog-page select").Change(limit)).Wait();

        root.WaitForAssertion(() => Assert.Contains("$180", Prices(root)), Wait);
        Plan("Pro");
        // Pro yearly is 400 less the 10% promotion, which gives 360 dollars.
        root.WaitForAssertion(() => Assert.Contains("$360", Prices(root)), Wait);
        // Both plans' prices are loaded now, so a switch shows them at once.
        Plan("Edge");
        Assert.Contains("$180", Prices(root));
        Plan("Pro");
        Assert.Contains("$360", Prices(root));
        root.InvokeAsync(() => root.Find(".purchase-dialog__period select").Change("1 month")).Wait();
        // One month of Pro is 40 less 10%, which gives 36.
        Assert.Contains("$36", Prices(root));
        root.InvokeAsync(() => root.Find(".purchase-dialog__currency select").Change("Euro")).Wait();
        // 36 dollars at 1.1 to the euro is 32.727, shown as €32.73.
        Assert.Contains("€32.73", Prices(root));

        root.InvokeAsync(() => root.Find("#promo-code").Change("unknown-code")).Wait();
        // The backend declines an unknown code, and the dialog reports it.
        root.WaitForAssertion(() => Assert.Contains("Declined. Promo code not found", root.Markup), Wait);
        root.InvokeAsync(() => root.Find("#promo-code").Change("SAVE" + _user.Id)).Wait();
        root.WaitForAssertion(() => Assert.Contains("Accepted!", root.Markup), Wait);
        // The 15% code applies on top: 32.727 × 0.85 = 27.818, shown as €27.82.
        Assert.Contains("€27.82", Prices(root));
    }

    [Fact]
    public void Checkout_needs_the_terms_and_totals_the_fees()
    {
        var root = Open("/PurchaseDialog/Pro");
        root.WaitForAssertion(() => Assert.Contains("$360", Prices(root)), Wait);
        root.InvokeAsync(() =>
        {
            root.Find(".purchase-dialog__period select").Change("1 month");
            root.Find(".purchase-dialog__currency select").Change("Euro");
            root.Find(".purchase-dialog__payment-system select").Change("PayPal");
            root.Find(".purchase-dialog__proceed").Click();
        }).Wait();
        // Proceeding without ticking the agreement box stays in the dialog and asks for the terms.
        Assert.Contains("Please, agree with out terms and conditions", root.Markup);

        root.InvokeAsync(() =>
        {
            root.Find("#agree").Change(true);
            root.Find(".purchase-dialog__proceed").Click();
        }).Wait();

        // The €40.97 total fits 32.727 plus the PayPal fee of 0.3 + 3.4% (34.14), then 20% VAT
        // (40.968).
        root.WaitForAssertion(() => Assert.Contains("€40.97", Prices(root)), Wait);
        // The locator now holds a one-month checkout in euro via PayPal.
        Assert.Equal("/SubscriptionCheckout/Pro/PayPal/1/Euro", NavigationHelper.GetRootUrl(Dispatcher.App.Locator, Language.English));
        Assert.Contains("VAT, 20%", root.Markup);
    }

    [Fact]
    public void Pay_records_an_unpaid_order_and_shows_that_it_was_not_paid()
    {
        // The expiry is saved first, to show that an unpaid order leaves the subscription
        // untouched.
        var expiry = _user.Subscription.DateExpired;
        var root = Open("/SubscriptionCheckout/Pro/PayPal/Yearly/Dollar");
        root.WaitForAssertion(() => Assert.NotEmpty(Prices(root)), Wait);

        root.InvokeAsync(() => root.Find(".checkout-page__pay").Click()).Wait();

        root.WaitForAssertion(() => Assert.Contains("The payment was not completed", root.Markup), Wait);
        // Exactly one order belongs to this user. The Pay click records it even though the payment
        // is not completed.
        var order = Assert.Single(_store.SubscriptionOrders, order => order.UserId == _user.Id);
        Assert.False(order.IsPaid);
        Assert.Equal(Backend.SubscriptionLimit.Pro, order.Limit);
        Assert.Equal(Backend.SubscriptionLimit.Free, _user.Subscription.Limit);
        Assert.Equal(expiry, _user.Subscription.DateExpired);
    }
}
