/*
 * Drives the help manual and the blog through the full app root, against a backend whose press
 * content is read over HTTP. The constructor points the static BlogHelper and ManualHelper hosts
 * at that backend, so the setting is process-wide and is made before any page opens. Tests open an
 * address and wait for the asynchronous replies to render. They then act inside the renderer's
 * dispatcher through Act and assert on the markup, the app's locator, local storage or the
 * recorded JS interop calls. Comment text is made unique with a Guid, so a test can pick out its
 * own comment.
 */
using Bunit;
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace calsalia.com.client.Tests;

/// <summary>
/// The help manual and the blog, read through the press hosts from the stand-in's press files.
/// </summary>
public class PressTests : AppTestContext, IClassFixture<BackendFixture>
{
    /// <summary>
    /// Upper bound for each polling wait, because replies come over a real HTTP round trip and
    /// render some time after the action that asked for them.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    public PressTests(BackendFixture backend) : base(backend.CreateHost())
    {
        var client = backend.CreateClient();
        // Press files are served under the press path of the backend client's base address.
        var host = new HttpPressHost(client, new Uri(client.BaseAddress, "press").ToString());
        BlogHelper.Host = host;
        ManualHelper.Host = host;
    }

    /// <summary>
    /// Runs a UI action on the renderer's dispatcher and blocks until it finishes, so event
    /// handlers fire on the thread the components render on.
    /// </summary>
    private static void Act(IRenderedComponent<AppRoot> root, Action action) => root.InvokeAsync(action).Wait();

    [Fact]
    public void Help_article_renders_and_the_contents_switch_it()
    {
        var root = Open("/Help/Features/notes");

        // The header id comes from the article title, so notes means the notes article has
        // rendered, and the attention blocks show that its markup was parsed.
        root.WaitForAssertion(() => Assert.Equal("notes", root.Find(".help-page h1").Id), Wait);
        Assert.NotEmpty(root.FindAll(".help-page .h2npress-attention-block"));

        // Clicking a contents entry navigates within the app. The header switches to reports and
        // the app locator becomes the matching HelpLocator.
        Act(root, () => root.FindAll(".help-page__contents a").First(link => link.TextContent == "Reports").Click());

        root.WaitForAssertion(() => Assert.Equal("reports", root.Find(".help-page h1").Id), Wait);
        Assert.Equal(new HelpLocator("Features/reports"), Dispatcher.App.Locator);
    }

    [Fact]
    public void Contents_link_adds_one_history_entry_and_after_back_adds_it_again()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();
        var root = Open("/Help/Features/notes");
        root.WaitForAssertion(() => Assert.Equal("notes", root.Find(".help-page h1").Id), Wait);
        // Counts the navigateToState interop calls made for the reports address. Each call adds
        // one browser history entry.
        int Pushes() => JSInterop.Invocations.Count(call => call.Identifier == "calsalia.navigateToState"
            && (string)call.Arguments[0] == "/Help/Features/reports");

        // The article's reply renders again before the browser reports the pushed address.
        Act(root, () => root.FindAll(".help-page__contents a").First(link => link.TextContent == "Reports").Click());
        root.WaitForAssertion(() => Assert.Equal("reports", root.Find(".help-page h1").Id), Wait);
        // Exactly one push is expected. Rendering the reply again must not push the same address a
        // second time.
        Assert.Equal(1, Pushes());

        // The browser reports the push, then Back.
        navigation.NavigateTo("/Help/Features/reports");
        navigation.NavigateTo("/Help/Features/notes");
        root.WaitForAssertion(() => Assert.Equal("notes", root.Find(".help-page h1").Id), Wait);
        // Back on notes, the same link must push again. If the app still took reports as the
        // current address, it would skip the push and the count would stay at 1.
        Act(root, () => root.FindAll(".help-page__contents a").First(link => link.TextContent == "Reports").Click());
        root.WaitForAssertion(() => Assert.Equal(2, Pushes()), Wait);
    }

    [Fact]
    public void Help_anchor_scrolls_to_its_header_once_the_article_is_there()
    {
        // Only the filters id is reported as present, so the scroll check depends on the article
        // with that header having rendered.
        JSInterop.Setup<bool>("calsalia.containsElementId", call => (string)call.Arguments[0] == "filters")
                 .SetResult(true);
        var root = Open("/Help/Features/reports#filters");

        root.WaitForAssertion(() => Assert.NotNull(root.Find("#filters")), Wait);
        // The scroll is awaited on its own because it follows the header's render, not the
        // navigation itself.
        root.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations,
            call => call.Identifier == "calsalia.scrollToElementById" && (string)call.Arguments[0] == "filters"), Wait);
    }

    [Theory]
    [InlineData("/Blog", 3, "Release notes for CalsaLia 3.2")]
    [InlineData("/Blog/news", 1, "Release notes for CalsaLia 3.2")]
    [InlineData("/Blog?tag=reports", 1, "Reading reports")]
    [InlineData("/Blog?author=Anna%20Smith", 2, "Documentation writer")]
    [InlineData("/ru/Blog", 3, "Основы HUD")]
    public void Blog_lists_the_articles_of_its_filter(string address, int count, string expected)
    {
        var root = Open(address);

        // The article count is polled, so the check passes only once the filtered list has arrived
        // from the backend.
        root.WaitForAssertion(() => Assert.Equal(count, root.FindAll(".blog-page__article").Count), Wait);
        Assert.Contains(expected, root.Find(".blog-page").TextContent);
    }

    [Fact]
    public void Index_pages_link_to_the_filtered_blog()
    {
        var root = Open("/BlogTopics");

        // Topic links carry the tag as a query string, the same address form the blog page reads
        // its filter from.
        root.WaitForAssertion(() => Assert.Contains(root.FindAll(".blog-index-page a"), link => link.GetAttribute("href") == "/Blog?tag=releases"), Wait);
        Act(root, () => root.FindAll(".blog-index-page a").First(link => link.TextContent == "releases").Click());

        // Following the releases topic narrows the blog to a single article.
        root.WaitForAssertion(() => Assert.Single(root.FindAll(".blog-page__article")), Wait);
    }

    [Fact]
    public void Visitor_posts_replies_edits_and_deletes_own_comments_only()
    {
        var article = "/Blog/guides/hud-basics";
        var root = Open(article);
        root.WaitForElement(".blog-comment-form__post", Wait);

        Act(root, () =>
        {
            // A post with a nickname and an email but no message is refused with an empty-comment
            // notice.
            root.Find("#comment-form-0 .blog-comment-form__nickname").Change("Visitor");
            root.Find("#comment-form-0 .blog-comment-form__email").Change("visitor@example.com");
            root.Find("#comment-form-0 .blog-comment-form__post").Click();
        });
        root.WaitForAssertion(() => Assert.Contains("The comment is empty", root.Markup), Wait);

        // The Guid makes the text unique, so the test finds its own comment among any others
        // already on the article.
        var text = $"Comment {Guid.NewGuid():N}";
        Act(root, () =>
        {
            root.Find("#comment-form-0 .blog-comment-form__message").Change(text);
            root.Find("#comment-form-0 .blog-comment-form__post").Click();
        });
        root.WaitForAssertion(() => Assert.Contains(root.FindAll(".blog-comment"), comment => comment.TextContent.Contains(text)), Wait);
        // The element id of this comment is kept, so every later lookup is scoped to this comment
        // alone.
        var mine = root.FindAll(".blog-comment").Last(comment => comment.TextContent.Contains(text)).Id;
        Assert.NotNull(root.Find($"#{mine} .blog-comment__avatar").GetAttribute("src"));

        Act(root, () => root.Find($"#{mine} .blog-comment__reply").Click());
        Act(root, () =>
        {
            // The reply form is looked up under the replies section, where the reply button places
            // it.
            root.Find(".blog-article-page__replies .blog-comment-form__message").Change("My reply");
            root.Find(".blog-article-page__replies .blog-comment-form__post").Click();
        });
        // The reply is posted once it shows as a comment, not only as the draft of its form.
        root.WaitForAssertion(() => Assert.Contains(root.FindAll(".blog-comment"), comment => comment.TextContent.Contains("My reply")), Wait);

        Act(root, () => root.Find($"#{mine} .blog-comment__edit-button").Click());
        root.WaitForElement($"#{mine} .blog-comment__edit", Wait);
        Act(root, () =>
        {
            root.Find($"#{mine} .blog-comment__edit").Change("Edited text");
            root.Find($"#{mine} .blog-comment__save").Click();
        });
        // The saved edit replaces the text shown inside the same comment element.
        root.WaitForAssertion(() => Assert.Contains("Edited text", root.Find($"#{mine}").TextContent), Wait);

        Act(root, () => root.Find($"#{mine} .blog-comment__delete").Click());
        // Deleting leaves the comment element in place with a deletion notice, so its id still
        // resolves.
        root.WaitForAssertion(() => Assert.Contains("The comment has been deleted", root.Find($"#{mine}").TextContent), Wait);

        // Another visitor has another secret, so the comments are not theirs to change.
        DispatcherHelper.Dispatch(new Command<App>(app => app.ReplaceLocalStorage(app.LocalStorage with { UserSecret = "another-visitor" })), Dispatcher);
        root.WaitForAssertion(() => Assert.Empty(root.FindAll(".blog-comment__edit-button")), Wait);
    }

    [Fact]
    public void Subscribing_thanks_and_the_form_shows_the_subscription()
    {
        var root = Open("/Blog/news/release-notes");
        root.WaitForElement("#subscription-email", Wait);

        Act(root, () =>
        {
            root.Find("#subscription-email").Change("reader@example.com");
            root.Find(".blog-article-page__subscribe").Click();
        });

        // Subscribing shows the thank-you text, replaces the form with the subscribed state and
        // records the subscription in local storage.
        root.WaitForAssertion(() => Assert.Contains("Thank you for your subscription!", root.Markup), Wait);
        Assert.NotNull(root.Find(".blog-article-page__subscribed"));
        Assert.True(LocalStorageService.LocalStorage.IsSubscribedOnBlog);
    }
}
