/*
 * Renders a localized "Read also" heading followed by a grid holding one ReadAlsoCardView per
 * article, in the order Articles yields them.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Press;

public class ReadAlsoBlock : BaseComponent
{
    [Inject]
    private IStringLocalizer<PressResources> Loc { get; set; } = null!;

    [Parameter]
    public IEnumerable<BlogArticle> Articles { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "column gap_2x");
        builder.OpenElement(2, "h3");
        // Looked up by its English text. The standard resource localizer returns the key itself
        // when no translation exists.
        builder.AddContent(3, Loc["Read also"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(4, "\r\n    ");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "read-also__grid");
        // An empty sequence still renders the heading and an empty grid. Articles is enumerated
        // once per render and must not be null.
        foreach (var article in Articles)
        {
            builder.OpenComponent<ReadAlsoCardView>(7);
            builder.AddAttribute(8, "Article", article);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
