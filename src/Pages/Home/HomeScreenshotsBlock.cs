/*
 * Renders the screenshots picture as one image inside a div whose class list ends with the
 * component's Class.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages.Home;

/// <summary>
/// Screenshots of the home page block.
/// </summary>
public class HomeScreenshotsBlock : BaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // When Class is null, the attribute ends in a single space and nothing more.
        builder.AddAttribute(1, "class", "home-screenshots-block " + Class);
        builder.AddMarkupContent(2, "<img src=\"./images/home/HomeScreenshots.png\">");
        builder.CloseElement();
    }
}
