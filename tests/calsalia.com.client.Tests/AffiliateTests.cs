/*
 * Tests the affiliate pages against the backend fixture: registering as an affiliate, the payout
 * account label, dashboard tabs opened by address, paging of purchases, and editing affiliate
 * details. LogIn creates the user, and optionally the affiliate, directly in the backend Store. It
 * then places a session for that user in the client's local storage, so the app starts signed in.
 * Assertions read both the rendered markup and the Store's own objects, which confirms that
 * changes reached the backend.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Store = Backend.Store;

namespace calsalia.com.client.Tests;

public class AffiliateTests : AppTestContext, IClassFixture<BackendFixture>
{
    /// <summary>
    /// Shared timeout for waits on backend replies.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly Store _store;
    private readonly BackendFixture _backend;

    public AffiliateTests(BackendFixture backend) : base(backend.CreateHost())
    {
        _backend = backend;
        _store = backend.Services.GetRequiredService<Store>();
    }

    /// <summary>
    /// Holds the Store's Lock while adding to the same collections the backend host serves from.
    /// The session is put into local storage before any page is opened.
    /// </summary>
    private Backend.User LogIn(bool affiliate)
    {
        lock (_store.Lock)
        {
            var user = _store.CreateUser($"aff{Guid.NewGuid():N}@example.com", "secret1");
            if (affiliate)
                _store.CreateAffiliate(user, "https://site.example", "tg", "paypal-account", Backend.PaymentSystem.PayPal);
            LocalStorageService.LocalStorage = _backend.GetSession(user);
            return user;
        }
    }

    [Fact]
    public void Non_affiliate_fills_the_form_and_lands_on_the_dashboard()
    {
        var user = LogIn(affiliate: false);
        var root = Open("/AffiliateDashboard");

        // A user who is not an affiliate is sent from the dashboard address to the
        // RegisterAffiliate page.
        root.WaitForAssertion(() => Assert.Equal(PageType.RegisterAffiliate, Dispatcher.App.PageType), Wait);
        root.WaitForElement("form").Submit();
        // An empty submit is checked without waiting: the message for the required field shows at
        // once.
        Assert.Contains("The PayoutAccount field is required.", root.Markup);

        root.InvokeAsync(() =>
        {
            root.Find("#PayoutAccount").Change("skrill-account");
            root.Find("#WebsiteUrl").Change("https://mine.example");
            root.Find("#Contacts").Change("tg @me");
            root.Find("select").Change("Skrill");
            root.Find("form").Submit();
        }).Wait();

        root.WaitForAssertion(() => Assert.Contains("Skrill: skrill-account", root.Find(".stretched").TextContent), Wait);
        Assert.Contains("0.00$", root.Find(".stretched").TextContent);
        // user.Affiliate looks up AffiliateId in the Store each time it is read, so this confirms
        // that the backend stored Skrill.
        Assert.Equal(Backend.PaymentSystem.Skrill, user.Affiliate.PayoutPaymentSystem);
        // The claims in local storage are updated to mark the user as an affiliate.
        Assert.True(LocalStorageService.LocalStorage.UserClaims.IsAffiliate);
    }

    [Fact]
    public void Account_title_follows_the_chosen_payout_system()
    {
        LogIn(affiliate: false);
        var root = Open("/RegisterAffiliate");
        root.WaitForAssertion(() => Assert.Contains("PayPal Account:", root.Markup), Wait);

        root.InvokeAsync(() => root.Find("select").Change("Skrill")).Wait();
        Assert.Contains("Skrill Account:", root.Markup);
        root.InvokeAsync(() => root.Find("select").Change("CoinPayments")).Wait();
        Assert.Contains("Cryprocurrency Account:", root.Markup);
    }

    [Theory]
    [InlineData("/AffiliateDashboard/Home", "paypal-account")]
    [InlineData("/AffiliateDashboard/Links", "?a=")]
    [InlineData("/AffiliateDashboard/PromoCodes", "-10%")]
    public void Tab_loads_on_entry_by_its_address(string address, string expected)
    {
        var user = LogIn(affiliate: true);
        // A promo code is added in every case so that the PromoCodes tab has a row; its 10 appears
        // there as -10%.
        _store.PromoCodes.Add(new(_store.NextId(), user.AffiliateId, "DASH-CODE", 10));
        var root = Open(address);

        root.WaitForAssertion(() => Assert.Contains(expected, root.Find(".stretched").TextContent), Wait);
    }

    [Fact]
    public void Purchases_open_on_the_first_page_and_page_by_25()
    {
        var user = LogIn(affiliate: true);
        lock (_store.Lock)
            for (int i = 0; i < 30; i++)
                _store.AffiliatedPurchases.Add(new(user.AffiliateId, _store.NextId(), 2, false, Backend.Currency.Dollar, 1,
                    $"buyer{i}@example.com", DateTime.UtcNow, Backend.SubscriptionLimit.Pro, null, false));
        var root = Open("/AffiliateDashboard/Home");
        root.WaitForAssertion(() => Assert.Contains("60.00$", root.Markup), Wait);

        root.InvokeAsync(() => root.FindAll("button.tab-item").First(tab => tab.TextContent == "Purchases").Click()).Wait();

        // Pages hold 25 items, so the first page shows 25 of the 30 rows and the second shows the
        // remaining 5.
        root.WaitForAssertion(() => Assert.Equal(25, root.FindAll(".stretched tbody tr").Count), Wait);
        // The page index in the locator counts from zero.
        Assert.Equal(new AffiliateDashboardLocator(AffiliateDashboardTab.Purchases, 0), Dispatcher.App.Locator);
        // Index 1 is the second pagination button.
        root.InvokeAsync(() => root.FindAll(".pagination__page")[1].Click()).Wait();
        root.WaitForAssertion(() => Assert.Equal(5, root.FindAll(".stretched tbody tr").Count), Wait);
    }

    [Fact]
    public void Edit_details_saves_and_a_backend_error_shows_on_the_dialog()
    {
        var user = LogIn(affiliate: true);
        var root = Open("/AffiliateDashboard/Home");
        root.WaitForAssertion(() => Assert.Contains("paypal-account", root.Markup), Wait);

        root.InvokeAsync(() => root.FindAll("button").First(button => button.TextContent.Contains("Edit Details")).Click()).Wait();
        root.WaitForElement(".app-dialog #PayoutAccount");
        root.InvokeAsync(() =>
        {
            root.Find(".app-dialog #PayoutAccount").Change("new-account");
            root.Find(".app-dialog form").Submit();
        }).Wait();

        root.WaitForAssertion(() => Assert.Contains("PayPal: new-account", root.Find(".stretched").TextContent), Wait);
        // A successful save closes the dialog, which leaves NullDialog as the modal.
        Assert.IsType<NullDialog>(Dispatcher.App.Modal);

        // With the affiliate removed from the Store, the next save fails on the backend. Its error
        // must show inside the dialog, which stays open.
        _store.Affiliates.Remove(user.AffiliateId);
        root.InvokeAsync(() => root.FindAll("button").First(button => button.TextContent.Contains("Edit Details")).Click()).Wait();
        root.Find(".app-dialog form").Submit();

        root.WaitForAssertion(() => Assert.Contains("Affiliate not found", root.Find(".app-dialog .form__error").TextContent), Wait);
    }
}
