/*
 * Shows a press author's photo, name, title and optional social links in two layouts. The wide
 * layout is passed as child content to LaptopOrWider and the narrow one to MobileOrTablet, and
 * those components decide which one appears. Both layouts mark their root element as a schema.org
 * Person microdata scope with itemprop author and place PressAuthorViewMicroData inside it. The
 * machine-readable name, image and URLs therefore come from meta tags rather than from the visible
 * text.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using calsalia.com.client.Components.Common;

namespace calsalia.com.client.Press;

public class PressAuthorView : BaseComponent
{
    /// <summary>
    /// Both layouts read Name, Title, PhotoPath and SocialLinks from it without a null check, so it
    /// must be set before rendering.
    /// </summary>
    [Parameter]
    public PressAuthor? Model { get; set; }

    [CascadingParameter(Name = "ImagesUrl")]
    public string ImagesUrl { get; set; } = null!;

    [CascadingParameter]
    public Language Language { get; set; }

    /// <summary>
    /// When false, the visible link list is left out of both layouts. The microdata child still
    /// emits its url meta tags for every link.
    /// </summary>
    [Parameter]
    public bool ShowSocialLinks { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers here run 0–1 and 31–33, while the fragments use 2–30 and 34–63, so
        // every source position in the file keeps a distinct number.
        builder.OpenComponent<LaptopOrWider>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(RenderWide));
        builder.CloseComponent();
        builder.AddMarkupContent(31, "\r\n");
        builder.OpenComponent<MobileOrTablet>(32);
        builder.AddAttribute(33, "ChildContent", new RenderFragment(RenderNarrow));
        builder.CloseComponent();
    }

    private void RenderWide(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "press-author column gap_1x");
        // Added with no value, which Blazor renders as a bare boolean attribute. It opens the
        // microdata scope that the meta tags below belong to.
        builder.AddAttribute(4, "itemscope");
        builder.AddAttribute(5, "itemprop", "author");
        builder.AddAttribute(6, "itemtype", "https://schema.org/Person");
        builder.OpenComponent<PressAuthorViewMicroData>(7);
        builder.AddAttribute(8, "Model", Model);
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n\r\n        ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row gap_1x centered");
        builder.OpenElement(12, "img");
        builder.AddAttribute(13, "class", "press-author__image");
        // AppendUrl joins the images base and the photo path, unlike the plain concatenation
        // MarkupView uses for article images.
        builder.AddAttribute(14, "src", NavigationHelper.AppendUrl(ImagesUrl, Model.PhotoPath));
        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n            ");
        builder.OpenElement(16, "span");
        builder.AddAttribute(17, "class", "press-author__name");
        builder.AddContent(18, Model.Name);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n        ");
        builder.OpenElement(20, "span");
        builder.AddAttribute(21, "class", "priority_middle");
        builder.AddContent(22, Model.Title);
        builder.CloseElement();
        // The list appears only when it is enabled and non-empty, so no empty ul is emitted.
        if (ShowSocialLinks && Model.SocialLinks.Count > 0)
        {
            builder.OpenElement(23, "ul");
            builder.AddAttribute(24, "class", "column gap_1x");
            foreach (var socialLink in Model.SocialLinks)
            {
                builder.OpenElement(25, "li");
                builder.OpenComponent<HyperLink>(26);
                builder.AddAttribute(27, "LinkStyle", LinkStyle.Primary);
                builder.AddAttribute(28, "Href", socialLink.Link);
                // Each link shows the network name as its text. The lambda captures the socialLink
                // of that iteration.
                builder.AddAttribute(29, "ChildContent", new RenderFragment(linkBuilder => linkBuilder.AddContent(30, socialLink.SocialNetworkName)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderNarrow(RenderTreeBuilder builder)
    {
        // The narrow layout puts the photo beside a column holding the name, the title and an
        // inline row of links.
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "press-author row gap_2x");
        builder.AddAttribute(36, "itemscope");
        builder.AddAttribute(37, "itemprop", "author");
        builder.AddAttribute(38, "itemtype", "https://schema.org/Person");
        builder.OpenComponent<PressAuthorViewMicroData>(39);
        builder.AddAttribute(40, "Model", Model);
        builder.CloseComponent();
        builder.AddMarkupContent(41, "\r\n        ");
        builder.OpenElement(42, "img");
        builder.AddAttribute(43, "class", "press-author__image");
        builder.AddAttribute(44, "src", NavigationHelper.AppendUrl(ImagesUrl, Model.PhotoPath));
        builder.CloseElement();
        builder.AddMarkupContent(45, "\r\n        ");
        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "column gap_1x");
        builder.OpenElement(48, "span");
        builder.AddAttribute(49, "class", "press-author__name");
        builder.AddContent(50, Model.Name);
        builder.CloseElement();
        builder.AddMarkupContent(51, "\r\n            ");
        builder.OpenElement(52, "span");
        builder.AddAttribute(53, "class", "priority_middle");
        builder.AddContent(54, Model.Title);
        builder.CloseElement();
        if (ShowSocialLinks && Model.SocialLinks.Count > 0)
        {
            builder.OpenElement(55, "ul");
            builder.AddAttribute(56, "class", "row centered gap_sizeofspace");
            foreach (var socialLink in Model.SocialLinks)
            {
                builder.OpenElement(57, "li");
                builder.OpenComponent<HyperLink>(58);
                builder.AddAttribute(59, "LinkStyle", LinkStyle.Primary);
                builder.AddAttribute(60, "Href", socialLink.Link);
                builder.AddAttribute(61, "ChildContent", new RenderFragment(linkBuilder => linkBuilder.AddContent(62, socialLink.SocialNetworkName)));
                builder.CloseComponent();
                builder.CloseElement();
                // A dot separator follows every link except the last. The check compares by
                // reference against Last(), so a link object that occurs more than once, one
                // occurrence being last, gets no dot after any occurrence.
                if (!ReferenceEquals(socialLink, Model.SocialLinks.Last()))
                    builder.AddMarkupContent(63, "<span class=\"links-separator_type_dot\">•</span>");
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
