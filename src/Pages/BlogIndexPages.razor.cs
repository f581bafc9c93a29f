/*
 * Lists the blog's categories, topics or authors, each as a link to the blog filtered by that
 * name. The abstract base renders breadcrumbs back to the unfiltered blog, a loader while the blog
 * is unresolved and, once the loader renders its content, one link per distinct name in sorted
 * order. Each subclass supplies the title, where the names come from and which filter a name
 * becomes. Each subclass also registers itself as a page through its Page attribute.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;

namespace calsalia.com.client.Pages;

/// <summary>
/// A list of the blog's categories, tags or authors, each linking to the blog filtered by it.
/// </summary>
public abstract class BlogIndexPage : BaseComponent
{
    [CascadingParameter]
    public App App { get; set; }

    protected abstract string Title { get; }

    protected abstract IEnumerable<string> GetNames(Blog blog);

    protected abstract IBlogFilter GetFilter(string name);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "blog-index-page landing-block focus-column column gap_4x");
        builder.OpenComponent<BreadcrumbsView>(2);
        builder.AddAttribute(3, "Model", new Breadcrumbs(Title, ImmutableList.Create(("Blog", (ILocator)BlogLocator.NoFilter))));
        builder.CloseComponent();
        builder.OpenComponent<Loader>(4);
        // The list is built inside ChildContent, so App.Blog is read only when Loader renders that
        // fragment.
        builder.AddAttribute(5, "IsLoading", !App.IsBlogResolved);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(list =>
        {
            list.OpenElement(7, "div");
            list.AddAttribute(8, "class", "column gap_1x");
            // Duplicates collapse before sorting: the categories News, Guides, News give two
            // links, Guides and then News.
            foreach (var name in GetNames(App.Blog).Distinct().Order())
            {
                list.OpenComponent<HyperLink>(9);
                list.AddAttribute(10, "Locator", new BlogLocator(GetFilter(name)));
                list.AddAttribute(11, "ChildContent", (RenderFragment)(link => link.AddContent(12, name)));
                list.CloseComponent();
            }
            list.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}

[Page(PageType.BlogCategories)]
public class BlogCategoriesPage : BlogIndexPage
{
    protected override string Title => "Categories";
    protected override IEnumerable<string> GetNames(Blog blog) => blog.Articles.Select(article => article.Category);
    protected override IBlogFilter GetFilter(string name) => new BlogCategoryFilter(name);
}

[Page(PageType.BlogTopics)]
public class BlogTopicsPage : BlogIndexPage
{
    protected override string Title => "Topics";
    /// <summary>
    /// Flattens every article's tags, so an article without tags adds no names.
    /// </summary>
    protected override IEnumerable<string> GetNames(Blog blog) => blog.Articles.SelectMany(article => article.Tags);
    protected override IBlogFilter GetFilter(string name) => new BlogTopicFilter(name);
}

[Page(PageType.BlogAuthors)]
public class BlogAuthorsPage : BlogIndexPage
{
    protected override string Title => "Authors";
    /// <summary>
    /// The names are taken from the blog's author list rather than from its articles, so an author
    /// with no articles still gets a link.
    /// </summary>
    protected override IEnumerable<string> GetNames(Blog blog) => blog.Authors.Select(author => author.Name);
    protected override IBlogFilter GetFilter(string name) => new BlogAuthorFilter(name);
}
