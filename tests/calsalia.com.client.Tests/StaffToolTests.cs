/*
 * Runs each admin tool dialog against the backend store and checks the change it makes to the
 * user. SeedUser creates a fresh user under the store lock, registered as an affiliate with a
 * balance of 10 and one paid order with its payment. OpenTool opens the user's Tools tab and waits
 * until the user is loaded and no request is pending. It then clicks the named tool button and
 * waits for the dialog. Tools pairs each tool with the form fields to fill and a check on the
 * store's user object. Other tests cover tools that need an earlier state, field validation,
 * closing without a change and the refund confirmation.
 */
using Bunit;
using calsalia.com.client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Store = Backend.Store;

namespace calsalia.com.client.Tests;

public class StaffToolTests : AppTestContext, IClassFixture<BackendFixture>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly Store _store;

    public StaffToolTests(BackendFixture backend) : base(backend.CreateHost())
    {
        _store = backend.Services.GetRequiredService<Store>();
        LocalStorageService.LocalStorage = backend.GetSession(_store.FindUser("manager@calsalia.example"));
    }

    /// <summary>
    /// A registered user who is an affiliate with a balance of 10, and a payment.
    /// </summary>
    private Backend.User SeedUser()
    {
        lock (_store.Lock)
        {
            var user = _store.CreateUser($"tool{Guid.NewGuid():N}@example.com", "secret1");
            // CreateAffiliate gives the user an affiliate record. The balance is then built by
            // hand and linked to the affiliate by id.
            var affiliate = _store.CreateAffiliate(user, null, null, null, Backend.PaymentSystem.PayPal);
            var balance = new Backend.CalsaLiaBalance { Store = _store, Id = _store.NextId(), UserId = user.Id, Amount = 10, MaxCredit = 0 };
            _store.CalsaLiaBalances.Add(balance.Id, balance);
            affiliate.CalsaLiaBalanceId = balance.Id;
            var order = new Backend.SubscriptionOrder { Store = _store, Id = _store.NextId(), UserId = user.Id, Limit = Backend.SubscriptionLimit.Pro,
                Months = 1, PaymentSystem = Backend.PaymentSystem.PayPal, Date = DateTime.UtcNow, TotalPrice = 20, IsPaid = true, TargetUserId = user.Id,
                Currency = Backend.Currency.Dollar };
            _store.SubscriptionOrders.Add(order);
            _store.SubscriptionPayments.Add(new Backend.SubscriptionPayment { Store = _store, Id = _store.NextId(), UserId = user.Id,
                SubscriptionOrderId = order.Id, Date = DateTime.UtcNow });
            return user;
        }
    }

    private IRenderedComponent<AppRoot> OpenTool(Backend.User user, string tool)
    {
        var root = Open($"/UserAdmin/{user.Id}/Tools");
        // The tool buttons are clicked only after the user is resolved and no request is pending.
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserResolved(user.Id) && !Dispatcher.App.IsRequesting), Wait);
        // Button text is trimmed before it is matched against the tool name.
        root.InvokeAsync(() => root.FindAll(".admin-tool-button").First(button => button.TextContent.Trim() == tool).Click()).Wait();
        root.WaitForElement(".app-dialog");
        return root;
    }

    /// <summary>
    /// Each row holds a tool's button text, its fields as id=value pairs, and a check on the user
    /// after submission. Subtracting 4 from the seeded balance of 10 is expected to leave 6.
    /// </summary>
    public static TheoryData<string, string[], Func<Backend.User, bool>> Tools() => new()
    {
        { "Extend Subscription", new[] { "Months=3" }, user => user.Subscription.DateExpired > DateTime.UtcNow.AddMonths(3) && user.Subscription.Limit == Backend.SubscriptionLimit.Pro },
        { "Freeze Subscription", new string[0], user => user.Subscription.IsFreezed },
        { "Convert Subscription", new string[0], user => user.Subscription.Limit == Backend.SubscriptionLimit.Pro },
        { "Enable Payments For Other Users", new string[0], user => user.IsPaymentForOtherUsersAllowed },
        { "Enable Small Payments", new string[0], user => user.IsPaymentToCalsaLiaBalanceAllowed },
        { "Open Enterprise Account", new string[0], user => user.HasEnterpriseAccount },
        { "Add Custom Promo Code", new[] { "CustomPromoCodeString=TOOLCODE", "Discount=15" }, user => user.Affiliate.PromoCodes.Any(code => code.Discount == 15) },
        { "Disable CalsaLia Balance", new string[0], user => user.Affiliate.CalsaLiaBalanceId == 0 },
        { "Add/Substract CalsaLia Balance", new[] { "AddSubtractBalance=-4" }, user => user.Affiliate.CalsaLiaBalance.Amount == 6 },
        { "Activate email", new string[0], user => user.IsEmailConfirmed },
    };

    [Theory]
    [MemberData(nameof(Tools))]
    public void Tool_changes_the_user_and_closes(string tool, string[] fields, Func<Backend.User, bool> changed)
    {
        var user = SeedUser();
        var root = OpenTool(user, tool);

        root.InvokeAsync(() =>
        {
            // Each pair is split at '=' into an input id and its value. TOOLCODE becomes C plus
            // the user id, so each run adds a code that no other user has.
            foreach (var field in fields.Select(field => field.Split('=')))
                root.Find("#" + field[0]).Change(field[1].Replace("TOOLCODE", "C" + user.Id));
            root.Find(".admin-form__submit").Click();
        }).Wait();

        // The store change is awaited first, then the success toast. After that the dialog must be
        // gone.
        root.WaitForAssertion(() => Assert.True(changed(user)), Wait);
        root.WaitForAssertion(() => Assert.Contains("blazored-toast-success", root.Markup), Wait);
        Assert.Empty(root.FindAll(".app-dialog"));
    }

    [Fact]
    public void Unfreeze_and_a_new_affiliate_with_a_balance_need_the_state_before_them()
    {
        var user = SeedUser();
        lock (_store.Lock)
        {
            // The subscription is frozen two days back, with a matching freeze record, so
            // unfreezing has frozen time to give back.
            user.Subscription.IsFreezed = true;
            user.Subscription.FreezeDateTime = DateTime.UtcNow.AddDays(-2);
            _store.SubscriptionFreezes.Add(new(_store.NextId(), user.Id, user.SubscriptionId, DateTime.UtcNow.AddDays(-2), 0, user.Subscription.Limit));
        }
        var expiry = user.Subscription.DateExpired;
        var plain = _store.CreateUser($"new{Guid.NewGuid():N}@example.com", "secret1");

        var root = OpenTool(user, "Unfreeze Subscription");
        root.Find(".admin-form__submit").Click();
        // Unfreezing is expected to extend the expiry by about the two frozen days. The 1.9
        // threshold allows for time passing during the test.
        root.WaitForAssertion(() => Assert.True(user.Subscription.DateExpired > expiry.AddDays(1.9)), Wait);

        // The second part uses a user with no affiliate record, opened on its Tools tab.
        DispatcherHelper.Dispatch(new Command<App>(app => app.NavigateTo(new UserAdminLocator(plain.Id, UserAdminTab.Tools, 0))), Dispatcher);
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserResolved(plain.Id) && !Dispatcher.App.IsRequesting), Wait);
        root.InvokeAsync(() => root.FindAll(".admin-tool-button").First(button => button.TextContent.Trim() == "Register as affiliate").Click()).Wait();
        root.WaitForElement(".admin-form__submit").Click();
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.GetUser(plain.Id).IsAffiliate), Wait);

        // The balance dialog is opened for the user just registered as an affiliate, the state
        // this step needs.
        DispatcherHelper.Dispatch(new Command<App>(app => app.ReplaceModal(new OpenCalsaLiaBalanceDialog(plain.Id))), Dispatcher);
        root.WaitForElement("#MaxCredit").Change("5");
        root.Find(".admin-form__submit").Click();
        // The MaxCredit of 5 must reach the store's balance, and the app's copy of the affiliate
        // must then report a balance.
        root.WaitForAssertion(() => Assert.Equal(5, plain.Affiliate.CalsaLiaBalance.MaxCredit), Wait);
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.GetAffiliate(plain.AffiliateId).HasCalsaLiaBalance), Wait);
    }

    [Fact]
    public void Empty_or_invalid_field_keeps_the_dialog_and_sends_nothing()
    {
        var user = SeedUser();
        var root = OpenTool(user, "Add/Substract CalsaLia Balance");
        root.WaitForAssertion(() => Assert.False(Dispatcher.App.IsRequesting), Wait);

        // Submitting the empty field fails validation in the form, and the required-field message
        // appears.
        root.Find(".admin-form__submit").Click();
        Assert.Contains("The AddSubtractBalance field is required.", root.Markup);
        root.Find("#AddSubtractBalance").Change("ten");
        root.Find(".admin-form__submit").Click();

        Assert.Contains("The AddSubtractBalance field must be a number.", root.Markup);
        // Neither refusal sent a request, and the tool dialog stays open.
        Assert.False(Dispatcher.App.IsRequesting);
        Assert.IsType<AddSubtractCalsaLiaBalanceDialog>(Dispatcher.App.Modal);
    }

    [Fact]
    public void Cancel_escape_and_a_click_outside_close_without_a_change()
    {
        var user = SeedUser();
        var root = OpenTool(user, "Activate email");

        // Cancel closes the dialog, leaving NullDialog as the modal.
        root.Find(".admin-form__cancel").Click();
        Assert.IsType<NullDialog>(Dispatcher.App.Modal);

        // Reopening the dialog through the dispatcher runs the setup script again.
        DispatcherHelper.Dispatch(new Command<App>(app => app.ReplaceModal(new ActivateUserEmailDialog(user.Id))), Dispatcher);
        Assert.Contains(JSInterop.Invocations, call => call.Identifier == "calsalia.setupAppDialog");
        // The script calls CloseDialog back for Escape and for a click outside the dialog.
        root.InvokeAsync(() => root.FindComponent<AppDialog>().Instance.CloseDialog()).Wait();

        Assert.IsType<NullDialog>(Dispatcher.App.Modal);
        // No close path changed the user, so the email is still unconfirmed.
        Assert.False(user.IsEmailConfirmed);
    }

    [Fact]
    public void Refund_asks_first_and_yes_refunds_the_payment()
    {
        var user = SeedUser();
        var payment = _store.SubscriptionPayments.Last(p => p.UserId == user.Id);
        // Sets the address and then renders AppRoot directly, landing on the payments tab.
        Services.GetRequiredService<NavigationManager>().NavigateTo($"/UserAdmin/{user.Id}/SubscriptionPayments");
        var root = Render<AppRoot>();

        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserSubscriptionPaymentPageResolved(user.Id, 0) && !Dispatcher.App.IsRequesting), Wait);
        // The seeded user has one payment, whose refund button opens a confirmation naming the
        // payment id.
        root.InvokeAsync(() => root.Find(".stretched tbody button").Click()).Wait();
        Assert.Contains($"Are you sure you want to refund the payment #{payment.Id}", root.WaitForElement(".app-dialog").TextContent);
        // The second button declines. The dialog closes and the payment stays unrefunded.
        root.InvokeAsync(() => root.FindAll(".yes-no-cancel-dialog button")[1].Click()).Wait();
        Assert.IsType<NullDialog>(Dispatcher.App.Modal);
        Assert.False(payment.IsRefunded);

        root.InvokeAsync(() => root.Find(".stretched tbody button").Click()).Wait();
        // The first button confirms. The payment is refunded, and a refund record points at it.
        root.InvokeAsync(() => root.FindAll(".yes-no-cancel-dialog button")[0].Click()).Wait();

        root.WaitForAssertion(() => Assert.True(payment.IsRefunded), Wait);
        Assert.Contains(_store.SubscriptionRefunds, refund => refund.SubscriptionPaymentId == payment.Id);
        // The refunds tab then lists the refund, showing the payment id.
        DispatcherHelper.Dispatch(new Command<App>(app => app.NavigateTo(new UserAdminLocator(user.Id, UserAdminTab.SubscriptionRefunds, 0))), Dispatcher);
        root.WaitForAssertion(() => Assert.Contains(payment.Id.ToString(), root.Find(".stretched tbody").TextContent), Wait);
    }
}
