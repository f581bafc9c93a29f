/*
 * Exercises the staff admin pages while signed in as the manager account found in the backend
 * store. SeedUser fills the shared store, under its lock, with a fresh user who has 30 paid orders
 * with matching payments. The user also gets an affiliate record with a balance, a balance
 * transaction, an affiliated purchase, a payout and a promo code, so each tab has rows to show.
 * Tests open admin addresses, wait for the app to finish requesting, then check the rendered card
 * or table and the app's locator. The last two tests check the Tabs component and grid column
 * lookup with no backend.
 */
using Bunit;
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Store = Backend.Store;

namespace calsalia.com.client.Tests;

public class StaffTests : AppTestContext, IClassFixture<BackendFixture>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly Store _store;

    public StaffTests(BackendFixture backend) : base(backend.CreateHost())
    {
        _store = backend.Services.GetRequiredService<Store>();
        // Every test acts as the manager, whose session is placed in local storage before any page
        // opens.
        LocalStorageService.LocalStorage = backend.GetSession(_store.FindUser("manager@calsalia.example"));
    }

    /// <summary>
    /// A user with 30 paid orders, and an affiliate whose id differs from the user's, with a
    /// purchase, a payout, a promo code and a balance with a transaction.
    /// </summary>
    private Backend.User SeedUser()
    {
        lock (_store.Lock)
        {
            var user = _store.CreateUser($"staff{Guid.NewGuid():N}@example.com", "secret1");
            // The loop gives order totals from 10 to 39, one per order, each with one payment.
            // That makes 30 payments for the paging test.
            for (int i = 0; i < 30; i++)
            {
                var order = new Backend.SubscriptionOrder { Store = _store, Id = _store.NextId(), UserId = user.Id, Limit = Backend.SubscriptionLimit.Pro,
                    Months = 1, PaymentSystem = Backend.PaymentSystem.PayPal, Date = DateTime.UtcNow, TotalPrice = 10 + i, IsPaid = true,
                    TargetUserId = user.Id, Currency = Backend.Currency.Dollar };
                _store.SubscriptionOrders.Add(order);
                _store.SubscriptionPayments.Add(new Backend.SubscriptionPayment { Store = _store, Id = _store.NextId(), UserId = user.Id,
                    SubscriptionOrderId = order.Id, Date = DateTime.UtcNow });
            }
            _store.NextId();
            // The affiliate and its balance draw their ids from the store's shared counter, so
            // neither collides with an order or payment id.
            var affiliate = new Backend.Affiliate { Store = _store, Id = _store.NextId(), UserId = user.Id, DateRegistered = DateTime.UtcNow,
                Comission = 20, CalsaLiaBalanceId = _store.NextId(), WebsiteUrl = "https://site.example",
                PayoutPaymentSystem = Backend.PaymentSystem.PayPal };
            // The user and the affiliate point at each other by id.
            user.AffiliateId = affiliate.Id;
            _store.Affiliates.Add(affiliate.Id, affiliate);
            _store.CalsaLiaBalances.Add(affiliate.CalsaLiaBalanceId, new Backend.CalsaLiaBalance { Store = _store, Id = affiliate.CalsaLiaBalanceId,
                Amount = 77, UserId = user.Id, MaxCredit = 5 });
            _store.CalsaLiaBalanceTransactions.Add(new(_store.NextId(), affiliate.CalsaLiaBalanceId, Backend.CalsaLiaBalanceTransactionType.Refill,
                77, DateTime.UtcNow, user.Id, 0, "refill-detail"));
            // SubscriptionPayments[^1] is the last payment added in the loop above. The lock keeps
            // other writers from appending in between.
            _store.AffiliatedPurchases.Add(new(affiliate.Id, _store.SubscriptionPayments[^1].Id, 4.5m, false, Backend.Currency.Dollar, 1,
                "buyer@example.com", DateTime.UtcNow, Backend.SubscriptionLimit.Edge, null, false));
            _store.AffiliatePayouts.Add(new(_store.NextId(), affiliate.Id, "payout-transaction", DateTime.UtcNow, 12, Backend.PaymentSystem.Skrill,
                "payout-account", 1, DateTime.UtcNow, DateTime.UtcNow));
            _store.PromoCodes.Add(new(_store.NextId(), affiliate.Id, "PROMO-CODE-1", 10));
            return user;
        }
    }

    [Fact]
    public void Search_opens_the_users_page_and_an_unknown_email_shows_the_toast()
    {
        var user = SeedUser();
        var root = Open("/Admin");
        root.WaitForAssertion(() => Assert.False(Dispatcher.App.IsRequesting), Wait);

        // Submitting with an empty email sends no request.
        root.Find("form").Submit();
        Assert.False(Dispatcher.App.IsRequesting);

        root.InvokeAsync(() =>
        {
            root.Find("#email").Change("nobody@example.com");
            root.Find("form").Submit();
        }).Wait();
        // An unknown email ends in a not-found toast that names it.
        root.WaitForAssertion(() => Assert.Contains("User \"nobody@example.com\" not found", root.Markup), Wait);

        root.InvokeAsync(() =>
        {
            root.Find("#email").Change(user.Email);
            root.Find("form").Submit();
        }).Wait();
        root.WaitForAssertion(() => Assert.Contains(user.Email, root.Find(".card").TextContent), Wait);
        // A found user opens on the User tab at page 0.
        Assert.Equal(new UserAdminLocator(user.Id, UserAdminTab.User, 0), Dispatcher.App.Locator);
    }

    [Theory]
    [InlineData(UserAdminTab.Subscription, "Serial Key")]
    [InlineData(UserAdminTab.SubscriptionOrders, "$34")]
    [InlineData(UserAdminTab.Affiliate, "https://site.example")]
    [InlineData(UserAdminTab.AffiliatePurchases, "buyer@example.com")]
    [InlineData(UserAdminTab.AffiliatePayouts, "payout-account")]
    [InlineData(UserAdminTab.PromoCodes, "PROMO-CODE-1")]
    [InlineData(UserAdminTab.CalsaLiaBalance, "77")]
    [InlineData(UserAdminTab.CalsaLiaBalanceTransactions, "refill-detail")]
    public void Tab_shows_the_data_of_its_query(UserAdminTab tab, string expected)
    {
        var user = SeedUser();
        var root = Open($"/UserAdmin/{user.Id}/{tab}");

        root.WaitForAssertion(() => Assert.Contains(expected, root.Find(".stretched").TextContent), Wait);
    }

    [Fact]
    public void Payments_page_by_25_and_a_page_number_opens_the_next_page()
    {
        var user = SeedUser();
        var root = Open($"/UserAdmin/{user.Id}/SubscriptionPayments");

        // 30 payments paged by 25 give 25 rows and two page buttons.
        root.WaitForAssertion(() => Assert.Equal(25, root.FindAll(".stretched tbody tr").Count), Wait);
        Assert.Equal(2, root.FindAll(".pagination__page").Count);

        // Page buttons are zero-based: index 1 is the second page, which holds the remaining 5
        // rows.
        root.InvokeAsync(() => root.FindAll(".pagination__page")[1].Click()).Wait();

        root.WaitForAssertion(() => Assert.Equal(5, root.FindAll(".stretched tbody tr").Count), Wait);
        Assert.Equal(new UserAdminLocator(user.Id, UserAdminTab.SubscriptionPayments, 1), Dispatcher.App.Locator);
        // The page change is pushed to history with pageIndex in the query string.
        Assert.Contains(JSInterop.Invocations, call => call.Identifier == "calsalia.navigateToState"
            && (string)call.Arguments[0] == $"/UserAdmin/{user.Id}/SubscriptionPayments?pageIndex=1");
    }

    [Fact]
    public void Tabs_of_another_user_drop_the_affiliate_tabs()
    {
        var affiliate = SeedUser();
        // A second user with no affiliate record.
        var plain = _store.CreateUser($"plain{Guid.NewGuid():N}@example.com", "secret1");
        var root = Open($"/UserAdmin/{affiliate.Id}/Affiliate");
        root.WaitForAssertion(() => Assert.Contains("Affiliate Payouts", root.Markup), Wait);

        // Searching switches the shown user. The affiliate tabs must disappear, since this user
        // has no affiliate.
        DispatcherHelper.Dispatch(new Command<App>(app => app.SearchUser(plain.Email)), Dispatcher);

        root.WaitForAssertion(() => Assert.Contains(plain.Email, root.Find(".card").TextContent), Wait);
        Assert.DoesNotContain("Affiliate Payouts", root.Markup);
    }

    [Fact]
    public void Tabs_selected_by_locator_skip_an_item_without_one()
    {
        var locator = new PageLocator(PageType.AboutUs);
        // Renders Tabs on its own with two hand-built items: one carrying the selected locator and
        // one with no locator at all.
        var tabs = Render<Tabs>(parameters => parameters
            .Add(view => view.SelectedLocator, locator)
            .Add(view => view.ChildContent, builder =>
            {
                builder.OpenComponent<TabItem>(0);
                builder.AddAttribute(1, nameof(TabItem.Header), "Located");
                builder.AddAttribute(2, nameof(TabItem.Locator), locator);
                builder.AddAttribute(3, nameof(TabItem.ChildContent), (RenderFragment)(content => content.AddContent(0, "located content")));
                builder.CloseComponent();
                builder.OpenComponent<TabItem>(4);
                builder.AddAttribute(5, nameof(TabItem.Header), "Plain");
                builder.CloseComponent();
            }));

        // The item whose locator matches SelectedLocator is marked selected and shows its content,
        // while the item without a locator is still listed.
        Assert.Equal("Located", tabs.Find(".tab-item.selected").TextContent);
        Assert.Contains("Plain", tabs.Markup);
        Assert.Contains("located content", tabs.Markup);
    }

    [Fact]
    public void Amount_column_of_a_currency_amount_shows_it_beside_a_currency()
    {
        // An anonymous row with a Currency and a CurrencyAmount. Its last grid column is expected
        // to be the amount column.
        var row = new { Currency = Currency.Euro, Total = new CurrencyAmount(Currency.Euro, 5) };
        var column = Assert.IsType<DataGridAmountColumn>(row.GetType().GetEntityGridColumns().Last());

        // The column value must be the same CurrencyAmount instance the row holds.
        Assert.Same(row.Total, row.GetColumnValue(column));
    }
}
