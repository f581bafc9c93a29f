using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Press;

/// <summary>
/// Consecutive snippets shown one after another, each snippet's content through a root MarkupView
/// so its lines keep their own paragraphs.
/// </summary>
public class MarkupSnippetStackView : BaseComponent
{
    [Parameter]
    public IList<SnippetItem> SnippetItems { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h2npress-snippets" + CssHelper.If(!string.IsNullOrEmpty(Class), " " + Class));
        foreach (var snippetItem in SnippetItems)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "h2npress-snippet");
            builder.OpenComponent<MarkupView>(4);
            builder.AddAttribute(5, "Markup", snippetItem.Content);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
