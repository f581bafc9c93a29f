/*
 * Renders the site logo image from the images folder, with fixed alt text and any extra classes
 * from Class.
 */
namespace calsalia.com.client.Components;

public class Logo : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "img");
        __builder.AddAttribute(1, "class", "logo " + Class);
        __builder.AddAttribute(2, "src", "./images/logo.svg");
        __builder.AddAttribute(3, "alt", "CalsaLia");
        __builder.CloseElement();
    }
}
