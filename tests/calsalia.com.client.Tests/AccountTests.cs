/*
 * Exercises the client's account flows by rendering AppRoot with bUnit against a host built from
 * the shared BackendFixture: registration, login, pages that need a user, password recovery and
 * Facebook sign-in. Tests fill forms through Submit and then wait up to ten seconds for
 * Dispatcher.App or the markup to change, because backend replies arrive asynchronously. Accounts
 * made by Register go straight into the backend's Store and skip the registration page. Every test
 * uses a fresh random email, so tests that share the fixture's store do not collide.
 */
using Bunit;
using calsalia.com.client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace calsalia.com.client.Tests;

public class AccountTests : AppTestContext, IClassFixture<BackendFixture>
{
    private readonly BackendFixture _backend;

    public AccountTests(BackendFixture backend) : base(backend.CreateHost())
    {
        _backend = backend;
    }

    private NavigationManager NavigationManager => Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// The N format gives 32 hex digits with no hyphens, so each call yields a distinct address in
    /// the shared store.
    /// </summary>
    private static string NewEmail() => $"user{Guid.NewGuid():N}@example.com";

    /// <summary>
    /// Waits for #email first, because the form may appear only after the page settles. The two
    /// changes and the submit then run together on the renderer's dispatcher and are awaited
    /// synchronously, so the form holds both values when it submits.
    /// </summary>
    private static void Submit(IRenderedComponent<AppRoot> root, string email, string password)
    {
        root.WaitForElement("#email");
        root.InvokeAsync(() =>
        {
            root.Find("#email").Change(email);
            root.Find("#password").Change(password);
            root.Find("form").Submit();
        }).Wait();
    }

    /// <summary>
    /// Adds the account directly to the backend's in-memory Store taken from the fixture's
    /// services, so the user exists without any UI step. The returned User is not kept.
    /// </summary>
    private void Register(string email, string password) =>
        _backend.Services.GetRequiredService<Backend.Store>().CreateUser(email, password);

    [Fact]
    public void Registration_signs_in_and_the_same_email_again_shows_the_backends_error()
    {
        var email = NewEmail();
        var root = Open("/Registration");

        Submit(root, email, "secret1");

        root.WaitForAssertion(() => Assert.Equal(PageType.Home, Dispatcher.App.PageType), TimeSpan.FromSeconds(10));
        root.WaitForAssertion(() => Assert.Equal(email, Dispatcher.App.CurrentUser.Email), TimeSpan.FromSeconds(10));
        Assert.Equal(Role.User, LocalStorageService.LocalStorage.UserClaims.Role);
        Assert.NotNull(LocalStorageService.LocalStorage.Token);

        // Resetting local storage to its default and returning to the registration page lets the
        // second submit register the same email again as a new visitor. The backend then rejects
        // it, and the error appears under the field.
        DispatcherHelper.Dispatch(new Command<App>(app => app.ReplaceLocalStorage(LocalStorage.Default).NavigateTo(new RegistrationLocator(null))), Dispatcher);
        Submit(root, email, "secret1");

        root.WaitForAssertion(() => Assert.Contains("This e-mail is already registered", root.Find(".form__field-error").TextContent), TimeSpan.FromSeconds(10));
    }

    [Theory]
    [InlineData("not-an-email", "secret1", "The Email field is not a valid e-mail address.")]
    [InlineData("a@example.com", "abc", "minimum length of '5'")]
    [InlineData("a@example.com", "two words", "must be a single word")]
    public void Registration_form_checks_its_fields_before_sending(string email, string password, string message)
    {
        var root = Open("/Registration");

        Submit(root, email, password);

        // The message is checked at once, without waiting. IsRequesting being false shows that the
        // form refused the input on the client, before any request was made.
        Assert.Contains(message, root.Markup);
        Assert.False(Dispatcher.App.IsRequesting);
    }

    [Fact]
    public void Login_with_a_wrong_password_shows_the_error_and_the_right_one_keeps_the_session()
    {
        var email = NewEmail();
        Register(email, "secret1");
        var root = Open("/Login");

        Submit(root, email, "wrong-one");
        // The wrong password must produce the error first; the same form is then reused for the
        // right one.
        root.WaitForAssertion(() => Assert.Contains("Wrong e-mail or password", root.Markup), TimeSpan.FromSeconds(10));
        Submit(root, email, "secret1");
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserLoggedIn), TimeSpan.FromSeconds(10));

        // A reload starts again from what the browser keeps, and asks the backend who that is.
        DisposeComponentsAsync().GetAwaiter().GetResult();
        root = Render<AppRoot>();
        root.WaitForAssertion(() => Assert.Equal(email, Dispatcher.App.CurrentUser.Email), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void Page_for_users_opens_the_login_page_and_goes_on_there_after_the_login()
    {
        var email = NewEmail();
        Register(email, "secret1");
        var root = Open("/Profile");

        // Opening a page that needs a user leads to a login locator that wraps the page asked for.
        // After the login the app goes on to Profile, and the browser address follows.
        Assert.Equal(new LoginLocator(new PageLocator(PageType.Profile)), Dispatcher.App.Locator);
        Submit(root, email, "secret1");

        root.WaitForAssertion(() => Assert.Equal(PageType.Profile, Dispatcher.App.PageType), TimeSpan.FromSeconds(10));
        Assert.EndsWith("/Profile", NavigationManager.Uri);
    }

    [Fact]
    public void Staff_page_stays_closed_to_a_plain_user()
    {
        var email = NewEmail();
        Register(email, "secret1");
        var root = Open("/Admin");

        Submit(root, email, "secret1");

        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserLoggedIn), TimeSpan.FromSeconds(10));
        // Even after a successful login the app stays on the login locator for Admin, because a
        // user with the plain User role does not get through to the staff page.
        Assert.Equal(new LoginLocator(new PageLocator(PageType.Admin)), Dispatcher.App.Locator);
    }

    [Fact]
    public void Recovered_password_is_mailed_and_a_new_one_replaces_the_old()
    {
        var email = NewEmail();
        Register(email, "oldpass1");
        var root = Open("/RecoverPassword");

        // An email that no account has comes first and must show the no-account error; then the
        // registered email is submitted on the same form.
        root.WaitForElement("#email").Change(NewEmail());
        root.Find("form").Submit();
        root.WaitForAssertion(() => Assert.Contains("No account has this e-mail", root.Markup), TimeSpan.FromSeconds(10));
        root.Find("#email").Change(email);
        root.Find("form").Submit();
        var address = "";
        // The backend log must hold exactly one line containing the escaped email. The text after
        // " at " on that line is taken as the mailed address. The assignment inside the lambda
        // keeps the value from the attempt that passes.
        root.WaitForAssertion(() => address = Assert.Single(_backend.Log, line => line.Contains(Uri.EscapeDataString(email))).Split(" at ")[1],
            TimeSpan.FromSeconds(10));
        root.WaitForAssertion(() =>
        {
            Assert.Contains("We have sent you the new password", root.Markup);
            Assert.DoesNotContain("No account has this e-mail", root.Markup);
        }, TimeSpan.FromSeconds(10));

        // Only the path and query of the mailed address are used, so the link opens inside the
        // test's app whatever host it names.
        NavigationManager.NavigateTo(new Uri(address).PathAndQuery);
        // The first input on the recovery page is taken as the new-password field.
        root.WaitForElement("input").Change("newpass1");
        root.Find("form").Submit();
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserLoggedIn), TimeSpan.FromSeconds(10));

        // Signing out by resetting storage, then trying both passwords, shows that the old
        // password stopped working and the new one works.
        DispatcherHelper.Dispatch(new Command<App>(app => app.ReplaceLocalStorage(LocalStorage.Default).NavigateTo(new LoginLocator(null))), Dispatcher);
        Submit(root, email, "oldpass1");
        root.WaitForAssertion(() => Assert.Contains("Wrong e-mail or password", root.Markup), TimeSpan.FromSeconds(10));
        Submit(root, email, "newpass1");
        root.WaitForAssertion(() => Assert.True(Dispatcher.App.IsUserLoggedIn), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void Facebook_sign_in_needs_an_email()
    {
        var root = Open("/Login");
        var button = root.FindComponent<FacebookLoginButton>();

        // FacebookLogin is called directly on the button component. An email of only whitespace is
        // refused on the client and starts no request; a real email then signs the user in.
        root.InvokeAsync(() => button.Instance.FacebookLogin("signed", " ")).Wait();
        root.WaitForAssertion(() => Assert.Contains("We have't received your email. Please, try another provider", root.Markup));
        Assert.False(Dispatcher.App.IsRequesting);

        var email = NewEmail();
        root.InvokeAsync(() => button.Instance.FacebookLogin("signed", email)).Wait();
        root.WaitForAssertion(() => Assert.Equal(email, Dispatcher.App.CurrentUser.Email), TimeSpan.FromSeconds(10));
    }
}
