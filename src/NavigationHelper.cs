/*
 * Converts between locators and relative addresses and opens pages in the App state. GetPath and
 * GetRootUrl write an address; ParseUrl splits one into language, segments, query parameters and
 * anchor, and GetLocator(Url) reads the locator back, so each page type's writer and reader must
 * agree on segments and parameter names. NavigateTo hands each locator to its page's own
 * navigation method, which may start loading data.
 */
using calsalia.com.client.Common;

namespace calsalia.com.client;

/// <summary>
/// Maps locators to addresses and back. An address is the language (none for English), one
/// segment naming the page, and the rest that the page reads: "/uk/Blog/news?tag=x".
/// </summary>
public static class NavigationHelper
{
    /// <summary>
    /// The site's own address, set at start; absolute links are made from it.
    /// </summary>
    public static string BaseUri = "/";

    /// <summary>
    /// Default locator for a page type known only by its type; pages with parameters get fixed
    /// starting values, such as user 0 on the User tab at page 0 for UserAdmin.
    /// </summary>
    public static ILocator GetLocator(this PageType pageType) => pageType switch
    {
        PageType.Login => new LoginLocator(null),
        PageType.Registration => new RegistrationLocator(null),
        PageType.Help => HelpLocator.Default,
        PageType.Blog => BlogLocator.NoFilter,
        PageType.BlogArticle => new BlogArticleLocator(null, null),
        PageType.AffiliateDashboard => AffiliateDashboardLocator.Default,
        PageType.UserAdmin => new UserAdminLocator(0, UserAdminTab.User, 0),
        PageType.PurchaseDialog => new PurchaseDialogLocator(SubscriptionLimit.Pro),
        PageType.SubscriptionCheckout => new SubscriptionCheckoutLocator(SubscriptionLimit.Pro, PaymentSystem.PayPal, MonthlyPurchaseTimeSpan.SingleMonth, Currency.Dollar),
        PageType.SetNewPasswordAfterRecover => new SetNewPasswordAfterRecoverLocator("", ""),
        PageType.Error => new ErrorLocation(""),
        _ => new PageLocator(pageType)
    };

    /// <summary>
    /// A PageLocator names its page directly, other locators through their Page attribute, and a
    /// locator with neither maps to NotFound.
    /// </summary>
    public static PageType GetPage(ILocator locator) =>
        locator is PageLocator pageLocator ? pageLocator.PageType : locator.TryGetAttribute(out PageAttribute page) ? page.PageType : PageType.NotFound;

    /// <summary>
    /// English gets no prefix: the help index is "/Help" in English and "/uk/Help" in a language
    /// abbreviated "uk"; Home gives "/" or "/uk/".
    /// </summary>
    public static string GetRootUrl(ILocator locator, Language language) =>
        "/" + (language == Language.English ? "" : language.GetLanguageAbbreviation() + "/") + GetPath(locator);

    public static string GetRootUrl(PageType pageType, Language language) => GetRootUrl(GetLocator(pageType), language);

    /// <summary>
    /// One slash joins the parts whatever slashes they carry, so "/" and "/Help" give "/Help".
    /// </summary>
    public static string AppendUrl(string baseUrl, string path) => baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');

    public static string ToAbsoluteUrl(string relativePath) => AppendUrl(BaseUri, relativePath);

    public static string GetAbsoluteUrl(ILocator locator, Language language) => ToAbsoluteUrl(GetRootUrl(locator, language));

    /// <summary>
    /// The address of a locator without its language.
    /// </summary>
    public static string GetPath(ILocator locator) => locator switch
    {
        PageLocator { PageType: PageType.Home } => "",
        PageLocator pageLocator => pageLocator.PageType.ToString(),
        LoginLocator login => "Login" + Query(("returnTo", login.ReturnTo is null ? null : GetPath(login.ReturnTo))),
        RegistrationLocator registration => "Registration" + Query(("returnTo", registration.ReturnTo is null ? null : GetPath(registration.ReturnTo))),
        HelpLocator help => help.ArticlePath is null ? "Help" : "Help/" + string.Join("/", help.ArticlePath.Split('/').Select(Uri.EscapeDataString)),
        SetNewPasswordAfterRecoverLocator setPassword => "SetNewPasswordAfterRecover" + Query(("email", setPassword.Email), ("password", setPassword.Password)),
        ErrorLocation error => "Error" + Query(("message", error.Message)),
        PurchaseDialogLocator purchase => $"PurchaseDialog/{purchase.Limit}",
        UserAdminLocator userAdmin => $"UserAdmin/{userAdmin.UserId}/{userAdmin.Tab}" + PageIndexQuery(userAdmin.PageIndex),
        AffiliateDashboardLocator dashboard => $"AffiliateDashboard/{dashboard.Tab}" + PageIndexQuery(dashboard.PageIndex),
        SubscriptionCheckoutLocator checkout =>
            $"SubscriptionCheckout/{checkout.Limit}/{checkout.PaymentSystem}/{GetTimeSpanSegment(checkout.TimeSpan)}/{checkout.Currency}",
        BlogLocator { Filter: BlogCategoryFilter category } => "Blog/" + Uri.EscapeDataString(category.CategoryName),
        BlogLocator { Filter: BlogTopicFilter topic } => "Blog" + Query(("tag", topic.Topic)),
        BlogLocator { Filter: BlogAuthorFilter author } => "Blog" + Query(("author", author.AuthorName)),
        BlogLocator => "Blog",
        BlogArticleLocator article => $"Blog/{Uri.EscapeDataString(article.Category ?? "")}/{Uri.EscapeDataString(article.ArticleId ?? "")}",
        _ => throw new ArgumentOutOfRangeException(nameof(locator), locator.GetType().Name)
    };

    /// <summary>
    /// "/uk/Help/a%20b?x=1&amp;x=2#top" gives the anchor "top", the segments Help and "a b", and x
    /// mapped to "1", with uk removed as the language when it is a language abbreviation.
    /// </summary>
    public static Url ParseUrl(string relativeUrl)
    {
        var anchorParts = relativeUrl.Split('#', 2);
        var queryParts = anchorParts[0].Split('?', 2);
        // Segments are unescaped after splitting, so an escaped slash stays inside its segment,
        // and empty segments from doubled or trailing slashes are dropped.
        var paths = queryParts[0].Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToImmutableList();
        // A repeated name keeps only its first value, and a name with no "=" gets an empty value.
        var parameters = (queryParts.Length > 1 ? queryParts[1] : "")
            .Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(parameter => parameter.Split('=', 2))
            .GroupBy(pair => Uri.UnescapeDataString(pair[0]))
            .ToImmutableDictionary(group => group.Key, group => Uri.UnescapeDataString(group.First().ElementAtOrDefault(1) ?? ""));
        var language = Language.English;

        // Only the first segment can name a language; when it names none it stays as the page
        // segment.
        if (paths.Count > 0 && LanguageHelper.TryParseLanguage(paths[0], out language))
            paths = paths.RemoveAt(0);

        return new Url(language, paths, parameters, anchorParts.Length > 1 ? anchorParts[1] : null);
    }

    /// <summary>
    /// Throws LocationNotFoundException for an address that maps to no page.
    /// </summary>
    public static ILocator GetLocator(Url url)
    {
        if (url.Paths.IsEmpty)
            return GetLocator(PageType.Home);

        // Enum.IsDefined keeps out parsed values that are not PageType members, and a literal Home
        // segment is refused so the home page has only the empty address.
        if (!url.Paths[0].TryParseEnum(out PageType pageType) || !Enum.IsDefined(pageType) || pageType is PageType.Home)
            throw new LocationNotFoundException(string.Join("/", url.Paths));

        // The page's own segments start at index 0 of rest; the blog branches read the whole url
        // instead.
        var rest = url with { Paths = url.Paths.RemoveAt(0) };
        string GetParameter(string name) => url.TryGetParameterValue(name, out string value) ? value : null;
        // returnTo holds a relative address written by GetPath and is read recursively; if it maps
        // to no page the whole address fails.
        ILocator GetReturnTo() => GetParameter("returnTo") is { } returnTo ? GetLocator(ParseUrl(returnTo)) : null;
        // A missing pageIndex means page 0, which PageIndexQuery leaves out of the address.
        int GetPageIndex() => url.TryGetParameterValue("pageIndex", out int pageIndex) ? pageIndex : 0;

        // A missing segment, an unknown name or a bad number throws one of the caught types, which
        // turns into LocationNotFoundException for the whole path.
        try
        {
            // Blog and BlogArticle share the Blog segment, so either tries the blog list first and
            // then an article; other pages take no further segments, so "/Profile/x" is not found.
            return pageType switch
            {
                PageType.Login => new LoginLocator(GetReturnTo()),
                PageType.Registration => new RegistrationLocator(GetReturnTo()),
                PageType.Help => new HelpLocator(rest.Paths.IsEmpty ? null : string.Join("/", rest.Paths)),
                PageType.SetNewPasswordAfterRecover => new SetNewPasswordAfterRecoverLocator(GetParameter("email") ?? "", GetParameter("password") ?? ""),
                PageType.Error => new ErrorLocation(GetParameter("message") ?? ""),
                PageType.PurchaseDialog => new PurchaseDialogLocator(rest.Paths[0].ParseEnum<SubscriptionLimit>()),
                PageType.UserAdmin => new UserAdminLocator(int.Parse(rest.Paths[0]), rest.Paths[1].ParseEnum<UserAdminTab>(), GetPageIndex()),
                PageType.AffiliateDashboard => rest.GetAffiliateDashboardLocator(),
                PageType.SubscriptionCheckout => new SubscriptionCheckoutLocator(rest.Paths[0].ParseEnum<SubscriptionLimit>(),
                    rest.Paths[1].ParseEnum<PaymentSystem>(), ParseTimeSpan(rest.Paths[2]), rest.Paths[3].ParseEnum<Currency>()),
                PageType.Blog or PageType.BlogArticle when url.TryParseBlogLocator(out var blog) => blog,
                PageType.Blog or PageType.BlogArticle when url.TryParseBlogArticleLocator(out var article) => article,
                PageType.Blog or PageType.BlogArticle => throw new LocationNotFoundException(string.Join("/", url.Paths)),
                _ when rest.Paths.IsEmpty => new PageLocator(pageType),
                _ => throw new LocationNotFoundException(string.Join("/", url.Paths))
            };
        }
        catch (Exception e) when (e is ArgumentException or InvalidOperationException or FormatException or OverflowException)
        {
            throw new LocationNotFoundException(string.Join("/", url.Paths));
        }
    }

    /// <summary>
    /// The address's language is set before opening the page, so language-dependent loads such as
    /// the manual's use it.
    /// </summary>
    public static App NavigateTo(App app, Url url) => (app with { Language = url.Language }).NavigateTo(GetLocator(url));

    public static App NavigateTo(App app, string relativeUrl) => NavigateTo(app, ParseUrl(relativeUrl));

    /// <summary>
    /// Opens the page of the locator; the page model of the previous page is dropped. A page that
    /// the user may not see opens the login page, which goes on there after the login.
    /// </summary>
    public static App NavigateTo(this App app, ILocator locator)
    {
        // Every branch starts from a page with no model; the purchase dialog still receives the
        // previous one through app.
        var newApp = app with { CurrentPageModel = null };

        // A logged-in user who is not an affiliate is sent on by the dashboard itself, to become
        // one.
        if (!GetPage(locator).IsAuthorized(app.UserClaims) && !(locator is AffiliateDashboardLocator && app.IsUserLoggedIn))
            locator = new LoginLocator(locator);

        // Pages that load data go to their own navigation methods; the rest only set Locator, as
        // does the dashboard until the current user is resolved.
        return locator switch
        {
            BlogLocator blog => newApp.NavigateToBlog(blog),
            BlogArticleLocator article => newApp.NavigateToBlogArticle(article),
            UserAdminLocator userAdmin => newApp.NavigateToUserAdmin(userAdmin),
            PurchaseDialogLocator purchase => newApp.OpenPurchaseDialog(purchase, app.CurrentPageModel as AppPurchaseDialog),
            SubscriptionCheckoutLocator checkout => newApp.NavigateToSubscriptionCheckout(checkout),
            PageLocator { PageType: PageType.Profile } profile => newApp.NavigateToProfile(profile),
            PageLocator { PageType: PageType.BlogCategories or PageType.BlogTopics or PageType.BlogAuthors } blogIndex => newApp.NavigateToBlog(blogIndex),
            HelpLocator help => newApp.NavigateToHelp(help),
            // The dashboard reads the current user; until it is loaded the page waits for it.
            AffiliateDashboardLocator dashboard when newApp.IsCurrentUserResolved => newApp.NavigateToAffiliateDashboard(dashboard),
            _ => newApp with { Locator = locator }
        };
    }

    /// <summary>
    /// A monthly span is written as its month count, such as "3", a yearly one as "Yearly";
    /// ParseTimeSpan reads both back.
    /// </summary>
    private static string GetTimeSpanSegment(IPurchaseTimeSpan timeSpan) => timeSpan switch
    {
        MonthlyPurchaseTimeSpan monthly => monthly.Months.ToString(),
        YearlyPurchaseTimeSpan => "Yearly",
        _ => throw new ArgumentOutOfRangeException(nameof(timeSpan))
    };

    /// <summary>
    /// A segment other than Yearly must be an integer, or int.Parse throws and the address is not
    /// found.
    /// </summary>
    private static IPurchaseTimeSpan ParseTimeSpan(string segment) =>
        segment.EqualCaseInsensitive("Yearly") ? YearlyPurchaseTimeSpan.Instance : new MonthlyPurchaseTimeSpan(int.Parse(segment));

    /// <summary>
    /// Page 0 gets no query, so a first-page address has none.
    /// </summary>
    private static string PageIndexQuery(int pageIndex) => pageIndex == 0 ? "" : Query(("pageIndex", pageIndex.ToString()));

    /// <summary>
    /// Null values are left out and the rest escaped: ("returnTo", null) gives "" and ("email", "a
    /// b") gives "?email=a%20b".
    /// </summary>
    private static string Query(params (string name, string value)[] parameters)
    {
        var given = parameters.Where(parameter => parameter.value is not null)
                              .Select(parameter => $"{parameter.name}={Uri.EscapeDataString(parameter.value)}")
                              .ToList();

        return given.Count == 0 ? "" : "?" + string.Join("&", given);
    }
}
