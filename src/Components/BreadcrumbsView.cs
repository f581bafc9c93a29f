/*
 * Renders the breadcrumb trail: a nav row with one in-app link for each entry of Model.Path, each
 * followed by a slash, then Model.Title in an h1 beneath it. Model and its Path must be set.
 */
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Components;

/// <summary>
/// The trail of links to the page, then the page's title.
/// </summary>
public class BreadcrumbsView : BaseComponent
{
    [Parameter] public Breadcrumbs Model { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "breadcrumbs column gap_1x " + Class);
        builder.OpenElement(2, "nav");
        builder.AddAttribute(3, "class", "row gap_1x");
        // Every entry, including the last, is followed by a slash. For example, Path [("Home", a),
        // ("Blog", b)] with Title "Post" shows "Home / Blog /" above "Post".
        foreach (var (title, locator) in Model.Path)
        {
            builder.OpenComponent<HyperLink>(4);
            builder.AddAttribute(5, "Locator", locator);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(link => link.AddContent(7, title)));
            builder.CloseComponent();
            builder.AddMarkupContent(8, "<span>/</span>");
        }
        builder.CloseElement();
        builder.OpenElement(9, "h1");
        builder.AddContent(10, Model.Title);
        builder.CloseElement();
        builder.CloseElement();
    }
}
