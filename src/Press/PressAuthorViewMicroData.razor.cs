/*
 * Emits only meta elements carrying schema.org microdata for an author: the name, the image, one
 * url per social link and a final url for the author's page on the blog. It has no wrapper element
 * of its own, so it must sit inside an element with itemscope, as PressAuthorView places it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Press;

public class PressAuthorViewMicroData : BaseComponent
{
    [CascadingParameter(Name = "ImagesUrl")]
    public string ImagesUrl { get; set; } = null!;

    [Parameter]
    public PressAuthor? Model { get; set; }

    [CascadingParameter]
    public Language Language { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "meta");
        builder.AddAttribute(1, "itemprop", "name");
        builder.AddAttribute(2, "content", Model.Name);
        builder.CloseElement();
        builder.AddMarkupContent(3, "\r\n");
        builder.OpenElement(4, "meta");
        builder.AddAttribute(5, "itemprop", "image");
        builder.AddAttribute(6, "content", NavigationHelper.AppendUrl(ImagesUrl, Model.PhotoPath));
        builder.CloseElement();
        foreach (var socialLink in Model.SocialLinks)
        {
            builder.OpenElement(7, "meta");
            builder.AddAttribute(8, "itemprop", "url");
            builder.AddAttribute(9, "content", socialLink.Link);
            builder.CloseElement();
        }
        builder.OpenElement(10, "meta");
        builder.AddAttribute(11, "itemprop", "url");
        // The author page address is built from the author's name and made absolute for the
        // cascaded Language.
        builder.AddAttribute(12, "content", NavigationHelper.GetAbsoluteUrl(BlogLocator.Author(Model.Name), Language));
        builder.CloseElement();
    }
}
