using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Press;

/// <summary>
/// Renders a markup list as a ul, one li per item, each item's markup through a nested (non-root)
/// MarkupView. Hyphens lists get an extra style class; the parser produces only Bullets.
/// </summary>
public class ListItemMarkupView : BaseComponent
{
    [Parameter]
    public ListItem ListItem { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "h2npress-ul"
            + CssHelper.If(ListItem.Style == MarkupListStyle.Hyphens, " h2npress-ul_style_hyphens")
            + CssHelper.If(!string.IsNullOrEmpty(Class), " " + Class));
        foreach (var item in ListItem.Items)
        {
            builder.OpenElement(2, "li");
            builder.AddAttribute(3, "class", "h2npress-li");
            builder.OpenComponent<MarkupView>(4);
            builder.AddAttribute(5, "Markup", item);
            builder.AddAttribute(6, "IsRoot", false);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
