/*
 * Locators of the blog pages. The Page attribute ties each to its PageType. A blog locator carries
 * exactly one filter, and NullBlogFilter.Instance stands for the unfiltered list.
 */
namespace calsalia.com.client;

public interface IBlogFilter
{
}

public record NullBlogFilter : IBlogFilter
{
    public static NullBlogFilter Instance { get; } = new();
}

public record BlogCategoryFilter(string CategoryName) : IBlogFilter;

public record BlogTopicFilter(string Topic) : IBlogFilter;

public record BlogAuthorFilter(string AuthorName) : IBlogFilter;

[Page(PageType.Blog)]
public record BlogLocator(IBlogFilter Filter) : ILocator
{
    public static BlogLocator NoFilter { get; } = new(NullBlogFilter.Instance);

    public static BlogLocator Author(string name) => new(new BlogAuthorFilter(name));
}

[Page(PageType.BlogArticle)]
public record BlogArticleLocator(string ArticleId, string Category) : ILocator;
