/*
 * Lays out labelled values: KeyValueList is a gap-separated column of KeyValueListItem rows. Each
 * row shows a low-priority key beside its value.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components;

/// <summary>
/// Only wraps its ChildContent; the spacing between rows comes from its classes.
/// </summary>
public class KeyValueList : BaseComponent
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "key-value-list column gap_1x " + Class);
        __builder.AddContent(2, ChildContent);
        __builder.CloseElement();
    }
}

/// <summary>
/// Key is plain text. The value is ChildContent, so it can hold any markup, such as a link or a
/// Price.
/// </summary>
public class KeyValueListItem : BaseComponent
{
    [Parameter] public string Key { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "key-value-list__item row gap_2x " + Class);
        __builder.OpenElement(2, "span");
        __builder.AddAttribute(3, "class", "key-value-list__key priority_low");
        __builder.AddContent(4, Key);
        __builder.CloseElement();
        __builder.OpenElement(5, "span");
        __builder.AddAttribute(6, "class", "key-value-list__value");
        __builder.AddContent(7, ChildContent);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
