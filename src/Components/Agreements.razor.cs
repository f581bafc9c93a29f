/*
 * Renders a row of four localized policy links (license agreement, terms of use, refund policy and
 * privacy policy), separated by a string the caller supplies. Each link is a plain-text HyperLink,
 * and all four share one CSS class from HyperLinkClass. The container's class is the inherited
 * Class with row appended.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components;

public class Agreements : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // If Class is null, C# concatenation yields just " row", so the row layout class is
        // present in every case.
        __builder.AddAttribute(1, "class", Class + " row");
        __builder.OpenComponent<calsalia.com.client.Components.Common.HyperLink>(2);
        __builder.AddAttribute(3, "Class", HyperLinkClass);
        __builder.AddAttribute(4, "LinkStyle", calsalia.com.client.Components.Common.LinkStyle.PlainText);
        __builder.AddAttribute(5, "Href", "");
        __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(7, (string)(Loc["License Agreement"]));
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(8, "\r\n    ");
        // Separators appear only between links, three in all. A null Separator adds no text.
        __builder.AddContent(9, Separator);
        __builder.AddMarkupContent(10, "\r\n    ");
        __builder.OpenComponent<calsalia.com.client.Components.Common.HyperLink>(11);
        __builder.AddAttribute(12, "Class", HyperLinkClass);
        __builder.AddAttribute(13, "LinkStyle", calsalia.com.client.Components.Common.LinkStyle.PlainText);
        __builder.AddAttribute(14, "Href", "");
        __builder.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(16, (string)(Loc["Terms of Use"]));
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(17, "\r\n    ");
        __builder.AddContent(18, Separator);
        __builder.AddMarkupContent(19, "\r\n    ");
        __builder.OpenComponent<calsalia.com.client.Components.Common.HyperLink>(20);
        __builder.AddAttribute(21, "Class", HyperLinkClass);
        __builder.AddAttribute(22, "LinkStyle", calsalia.com.client.Components.Common.LinkStyle.PlainText);
        __builder.AddAttribute(23, "Href", "");
        __builder.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(25, (string)(Loc["Refund Policy"]));
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(26, "\r\n    ");
        __builder.AddContent(27, Separator);
        __builder.AddMarkupContent(28, "\r\n    ");
        __builder.OpenComponent<calsalia.com.client.Components.Common.HyperLink>(29);
        __builder.AddAttribute(30, "Class", HyperLinkClass);
        __builder.AddAttribute(31, "LinkStyle", calsalia.com.client.Components.Common.LinkStyle.PlainText);
        __builder.AddAttribute(32, "Href", "");
        __builder.AddAttribute(33, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(34, (string)(Loc["Privacy Policy"]));
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
    
    /// <summary>
    /// Applied to each of the four HyperLinks, not to the container, which takes Class instead.
    /// </summary>
    [Parameter]
    public string HyperLinkClass { get; set; }    
    
    /// <summary>
    /// Written between the links as content, so any markup in it is shown literally rather than
    /// parsed.
    /// </summary>
    [Parameter]
    public string Separator { get; set; }

    /// <summary>
    /// The link texts are looked up in Footer's resources, so their translations live with Footer's
    /// and not with this component's.
    /// </summary>
    [Inject] private IStringLocalizer<Footer> Loc { get; set; }

}
