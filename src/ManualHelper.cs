using calsalia.com.client.Press;
using GraphQL.Client;

namespace calsalia.com.client;

public static class ManualHelper
{
    public static IH2nManualHost Host;

    /// <summary>
    /// Opens a help article: the contents and the article are fetched once per language, parsed,
    /// and stored; a null path is the manual's index article.
    /// </summary>
    public static App NavigateToHelp(this App app, HelpLocator locator)
    {
        var newApp = app with { Locator = locator };

        if (!app.IsManualContentsResolved || !app.IsManualArticleResolved(locator.ArticlePath))
        {
            AppHelper.WaitIfPrerendering(Task.Run(async () =>
            {
                var contents = app.IsManualContentsResolved ? app.ManualContents.Value : await Host.GetManualContents(app.Language);
                var articleId = locator.ArticlePath ?? contents.IndexArticleId;
                var article = MarkupHelper.ParseMarkup(await Host.GetManualArticle(articleId, app.Language));

                DispatcherHelper.Dispatch(new Event<App>(s => s with
                {
                    ManualContents = contents.ToResolvable(),
                    ManualArticles = s.ManualArticles.SetItem(articleId, article)
                }), app.Dispatcher);
            }));
        }

        return newApp;
    }
}
