using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// Draws a sort-arrow div with an icon for the current order. Descending shows ArrowUp, Ascending
/// shows ArrowDown, and a null order leaves the div empty.
/// </summary>
public class SortArrow : BaseComponent {
    [Parameter] public SortOrder? SortOrder { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "sort-arrow");
        // The full type path is needed here, because inside this class SortOrder refers to the
        // property and not to the enum.
        if(SortOrder == calsalia.com.client.SortOrder.Descending) {
            __builder.OpenComponent<Icon>(2);
            __builder.AddAttribute(3, "Value", Icons.ArrowUp);
            __builder.CloseComponent();
        } else if(SortOrder == calsalia.com.client.SortOrder.Ascending) {
            __builder.OpenComponent<Icon>(4);
            __builder.AddAttribute(5, "Value", Icons.ArrowDown);
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }
}
