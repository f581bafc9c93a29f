/*
 * Renders one div, classed social-networks plus the component's Class, holding a single link to
 * the community forum whose text is the localized Forum string from CommonResources.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components;

/// <summary>
/// The community's places elsewhere: the forum is the one the site names.
/// </summary>
public class SocialNetworks : BaseComponent
{
    [Inject] private IStringLocalizer<CommonResources> CommonLoc { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // With a null Class the concatenation still works and leaves a trailing space in the class
        // value.
        __builder.AddAttribute(1, "class", "social-networks " + Class);
        __builder.OpenElement(2, "a");
        __builder.AddAttribute(3, "class", "social-networks__link");
        __builder.AddAttribute(4, "href", "https://forumserver.twoplustwo.com/301/calsalia/");
        __builder.AddContent(5, CommonLoc["Forum"].Value);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
