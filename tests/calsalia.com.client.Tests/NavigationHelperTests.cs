/*
 * Checks that every locator survives a round trip through its URL, and that URLs matching no page
 * are refused. Locators feeds the theory with one default locator per page type, plus locators
 * that carry nested return locators, tabs, page indexes, filters and text that needs escaping.
 * Each case goes from locator to root URL, from URL to parsed form, and from the parsed form back
 * to a locator. It then compares the language, the page and the regenerated URL.
 */
using Xunit;

namespace calsalia.com.client.Tests;

public class NavigationHelperTests
{
    public static TheoryData<ILocator, Language> Locators()
    {
        var data = new TheoryData<ILocator, Language>();

        // BlogArticle is left out of this loop and covered below by an explicit BlogArticleLocator
        // with a slug and a category.
        foreach (var pageType in Enum.GetValues<PageType>().Where(pageType => pageType is not PageType.BlogArticle))
            data.Add(NavigationHelper.GetLocator(pageType), Language.English);

        // A nested locator, such as the return target of a login or registration, must be encoded
        // inside the outer URL and decoded back intact.
        data.Add(new LoginLocator(new UserAdminLocator(7, UserAdminTab.SubscriptionOrders, 2)), Language.Ukrainian);
        data.Add(new RegistrationLocator(new HelpLocator("Features/notes")), Language.Chinese);
        data.Add(new HelpLocator("HudEditor/hud-editor-introduction"), Language.Russian);
        // Plus signs, ampersands, spaces, colons and percent signs check that values are escaped
        // on the way out and unescaped on the way in.
        data.Add(new SetNewPasswordAfterRecoverLocator("a+b@example.com", "p&ss word"), Language.English);
        data.Add(new ErrorLocation("Payment failed: 50%"), Language.English);
        data.Add(new AffiliateDashboardLocator(AffiliateDashboardTab.Purchases, 3), Language.English);
        data.Add(new SubscriptionCheckoutLocator(SubscriptionLimit.Edge, PaymentSystem.StripeCard, YearlyPurchaseTimeSpan.Instance, Currency.Euro), Language.English);
        data.Add(new BlogLocator(new BlogCategoryFilter("news")), Language.English);
        data.Add(new BlogLocator(new BlogTopicFilter("hud stats")), Language.English);
        data.Add(BlogLocator.Author("Jane Doe"), Language.Ukrainian);
        data.Add(new BlogArticleLocator("first-steps", "news"), Language.English);
        return data;
    }

    [Theory]
    [MemberData(nameof(Locators))]
    public void Every_locator_comes_back_from_its_address(ILocator locator, Language language)
    {
        var url = NavigationHelper.GetRootUrl(locator, language);

        var parsed = NavigationHelper.ParseUrl(url);
        var locatorBack = NavigationHelper.GetLocator(parsed);

        Assert.Equal(language, parsed.Language);
        Assert.Equal(NavigationHelper.GetPage(locator), NavigationHelper.GetPage(locatorBack));
        // The URL built from the parsed locator must equal the first one, so any field lost or
        // altered in parsing shows up as a different address.
        Assert.Equal(url, NavigationHelper.GetRootUrl(locatorBack, language));
    }

    [Theory]
    [InlineData("/Unknown")]
    [InlineData("/AboutUs/more")]
    [InlineData("/UserAdmin/x/User")]
    [InlineData("/PurchaseDialog/Gold")]
    public void Address_of_no_page_throws_location_not_found(string url)
    {
        Assert.Throws<LocationNotFoundException>(() => NavigationHelper.GetLocator(NavigationHelper.ParseUrl(url)));
    }

    [Fact]
    public void Page_component_is_found_by_page_type_and_locators_are_skipped()
    {
        Assert.Equal(typeof(Pages.HomePage), PageHelper.GetPageComponentType(PageType.Home));
        Assert.Equal(typeof(Pages.ErrorPage), PageHelper.GetPageComponentType(PageType.Error));
    }
}
