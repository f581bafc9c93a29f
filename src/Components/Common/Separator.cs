/*
 * Draws an empty div with the separator class and any extra classes from Class.
 */
namespace calsalia.com.client.Components.Common;

public class Separator : BaseComponent {
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "separator " + Class);
        __builder.CloseElement();
    }
}
