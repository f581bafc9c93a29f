/*
 * Renders the performance picture as one image inside a div whose class list ends with the
 * component's Class.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages.Home;

/// <summary>
/// Picture of the performance block.
/// </summary>
public class HomePerformanceCard : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null Class adds nothing but a trailing space, because concatenating null gives an
        // empty string.
        builder.AddAttribute(1, "class", "home__performance-card " + Class);
        builder.AddMarkupContent(2, "<img src=\"./images/home/PerformanceCard.png\">");
        builder.CloseElement();
    }
}
