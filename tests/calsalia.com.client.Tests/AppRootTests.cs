/*
 * Renders AppRoot without the backend fixture to check the home page content, download links that
 * depend on the browser, routing by address and by in-app link, error pages and the dispatcher's
 * reduce step. Addresses are set through bUnit's NavigationManager, and JS interop calls are set
 * up or inspected through JSInterop. Most assertions read both the markup and Dispatcher.App, the
 * app state the dispatcher holds.
 */
using Bunit;
using GraphQL.Client;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace calsalia.com.client.Tests;

public class AppRootTests : AppTestContext
{
    private NavigationManager NavigationManager => Services.GetRequiredService<NavigationManager>();

    [Fact]
    public void Home_page_shows_its_blocks_and_the_footer()
    {
        var root = Render<AppRoot>();

        root.WaitForAssertion(() => Assert.Contains("Poker HUD Software For Sharks", root.Markup));
        Assert.Equal(4, root.FindAll(".laptop-or-wider .fantasy-poker__character").Count);
        Assert.Equal(18, root.FindAll(".supported-room-card img").Count);
        Assert.Contains("Smart Reports", root.Markup);
        Assert.Contains("Step up your game with CalsaLia HUD right now", root.Markup);
        Assert.Contains("CalsaLia support is always here", root.Markup);
        Assert.Contains(root.FindAll(".footer a"), link => link.GetAttribute("href") == "/AboutUs");
    }

    [Theory]
    [InlineData("Mozilla/5.0 (Windows NT 10.0; Win64; x64)", ".exe", ".dmg")]
    [InlineData("Mozilla/5.0 (Macintosh; Intel Mac OS X 10_15_7)", ".dmg", ".exe")]
    public void Download_block_offers_the_visitors_system_first(string userAgent, string first, string second)
    {
        // The setupRoot call replies with the chosen user agent and a width of 1280. For the
        // Windows agent the .exe link comes first; for the Mac agent the .dmg link does.
        JSInterop.Setup<AppRoot.BrowserInfo>("calsalia.setupRoot", _ => true).SetResult(new AppRoot.BrowserInfo(userAgent, 1280));
        var root = Render<AppRoot>();

        root.WaitForAssertion(() =>
        {
            var button = root.Find("a.home_download-button");
            Assert.EndsWith(first, button.GetAttribute("href"));
            Assert.EndsWith(second, button.NextElementSibling.GetAttribute("href"));
        });
    }

    [Fact]
    public void In_app_link_changes_page_and_address_and_back_returns()
    {
        var root = Render<AppRoot>();

        // The click sits inside WaitForAssertion, so it is retried until the link has rendered.
        // Afterwards both the app's locator and the browser address must give the feature page's
        // path.
        root.WaitForAssertion(() => root.Find("a[href='/Help/Features/smart-reports']").Click());
        Assert.Equal("/Help/Features/smart-reports", NavigationHelper.GetRootUrl(Dispatcher.App.Locator, Dispatcher.App.Language));
        Assert.EndsWith("/Help/Features/smart-reports", NavigationManager.Uri);

        // Navigating to / stands for the browser going back to the home address.
        NavigationManager.NavigateTo("/");
        root.WaitForAssertion(() => Assert.Contains("Poker HUD Software For Sharks", root.Markup));
    }

    [Fact]
    public void Address_opens_its_page_directly()
    {
        NavigationManager.NavigateTo("/AboutUs");
        var root = Render<AppRoot>();

        root.WaitForAssertion(() => Assert.Contains("support@calsalia.example", root.Markup));
        Assert.Equal(PageType.AboutUs, Dispatcher.App.PageType);
        // The page type's name is passed to calsalia.setBodyPageClass.
        Assert.Contains(JSInterop.Invocations, call => call.Identifier == "calsalia.setBodyPageClass" && (string)call.Arguments[0] == "AboutUs");
    }

    [Fact]
    public void Unknown_address_shows_not_found_and_home_link_leaves_it()
    {
        NavigationManager.NavigateTo("/NoSuchPage");
        var root = Render<AppRoot>();

        // Not found is checked without waiting, and the address stays exactly as typed.
        Assert.Contains("Page not found", root.Markup);
        Assert.EndsWith("/NoSuchPage", NavigationManager.Uri);
        Assert.Equal("/", root.Find(".not-found-page a").GetAttribute("href"));
        // The browser's link interception turns the click into a navigation.
        NavigationManager.NavigateTo("/");
        root.WaitForAssertion(() => Assert.Contains("Poker HUD Software For Sharks", root.Markup));
    }

    [Fact]
    public void Unknown_address_reached_by_browser_navigation_shows_not_found()
    {
        var root = Render<AppRoot>();

        // A known page with an extra path segment, reached by navigation after the first render,
        // also gives not found.
        NavigationManager.NavigateTo("/AboutUs/extra");

        root.WaitForAssertion(() => Assert.Contains("Page not found", root.Markup));
    }

    [Fact]
    public void Checkout_whose_prices_cannot_be_fetched_shows_the_error_page()
    {
        // Only BackendUri is configured. The host's HttpClient sends through StoppedBackend, so
        // every request fails.
        var settings = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["BackendUri"] = "http://backend" }).Build();
        Services.AddSingleton<IHost>(new HttpClientHost(new HttpClient(new StoppedBackend()), settings));
        // Local storage holds a signed-in user, so the checkout page actually sends its price
        // request.
        LocalStorageService.LocalStorage = LocalStorage.Default with { UserId = 1, UserClaims = new UserClaims(Role.User, false, false), Token = "token" };
        var root = Open("/SubscriptionCheckout/Pro/PayPal/1/Dollar");

        root.WaitForAssertion(() => Assert.Equal(PageType.Error, Dispatcher.App.PageType));
        // Whatever text the failure carries, it must be non-empty and appear on the error page.
        var message = ((ErrorLocation)Dispatcher.App.Locator).Message;
        Assert.NotEmpty(message);
        root.WaitForAssertion(() => Assert.Contains(message, root.Find(".error-page").TextContent));
    }

    private class StoppedBackend : HttpMessageHandler
    {
        /// <summary>
        /// Fails every request with the same exception a browser fetch raises when it cannot
        /// connect.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromException<HttpResponseMessage>(new HttpRequestException("Failed to fetch"));
    }

    [Fact]
    public void Dispatch_reduces_and_renders_again()
    {
        var root = Render<AppRoot>();

        DispatcherHelper.Dispatch(new Command<App>(app => app.NavigateTo(new PageLocator(PageType.AboutUs))), Dispatcher);

        root.WaitForAssertion(() => Assert.Contains("support@calsalia.example", root.Markup));
    }

    [Fact]
    public void Dispatch_skips_what_cannot_reduce_and_lets_a_failing_reducer_throw()
    {
        Render<AppRoot>();
        var before = Dispatcher.App;

        // A command whose second function returns false is skipped, so the language stays
        // unchanged. A reducer that throws passes its exception out of Dispatch. Dispatcher.App
        // stays the very same instance through both cases.
        DispatcherHelper.Dispatch(new Command<App>(app => app with { Language = Language.Russian }, _ => false), Dispatcher);
        Assert.Throws<LocationNotFoundException>(() =>
            DispatcherHelper.Dispatch(new Command<App>(app => NavigationHelper.NavigateTo(app, "/Nowhere")), Dispatcher));

        Assert.Same(before, Dispatcher.App);
    }
}
