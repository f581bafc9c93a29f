/*
 * Renders parsed markup through MarkupView and checks the HTML it produces: header ids, attention
 * blocks, links, images and lists. The constructor registers the services that components inject.
 * RenderMarkup is the single path into the component, so each test only varies the source text.
 * Relative image paths are joined to the cascading ImagesUrl value, while link targets are emitted
 * as written.
 */
using Bunit;
using calsalia.com.client.Press;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace calsalia.com.client.Tests;

public class MarkupViewTests : BunitContext
{
    public MarkupViewTests()
    {
        Services.AddLocalization();
        // Every BaseComponent injects the dispatcher; nothing here dispatches.
        Services.AddSingleton(new AppDispatcher(new MemoryLocalStorageService(), null));
    }

    /// <summary>
    /// Parses the text with ParseMarkup and renders it as a root view. The cascading ImagesUrl is
    /// the prefix that relative image paths are joined to, as the image assertions show.
    /// </summary>
    private IRenderedComponent<MarkupView> RenderMarkup(string text) =>
        Render<MarkupView>(parameters => parameters
            .Add(view => view.Markup, text.ParseMarkup())
            .Add(view => view.IsRoot, true)
            .AddCascadingValue("ImagesUrl", "https://img.example/"));

    [Fact]
    public void Headers_carry_ids_from_their_text()
    {
        // Header ids are the header text lowered, with spaces turned to hyphens: "My Title"
        // becomes my-title and "Second part" becomes second-part.
        var view = RenderMarkup("# My Title\n## Second part\nHello **world**");

        Assert.Equal("my-title", view.Find("h1.h2npress-h1").Id);
        Assert.Equal("My Title", view.Find("h1").TextContent);
        Assert.Equal("second-part", view.Find("h2.h2npress-h2").Id);
        Assert.Equal("world", view.Find("p.h2npress-p strong").TextContent);
    }

    [Fact]
    public void Attention_block_renders_its_content_including_block_items()
    {
        // Each attention kind gets its own type class, Tip or Warning, capitalised from the
        // lower-case keyword after the three colons.
        var tip = RenderMarkup(":::tip\nBe careful\n:::");
        Assert.Equal("Be careful", tip.Find(".h2npress-attention-block__type_Tip .h2npress-attention-block__markup").TextContent);

        // Content inside a block is parsed as full markup, so a header there still gets an id ("H"
        // gives h) and an image still gets its prefix.
        var header = RenderMarkup(":::warning\n## H\n:::").Find(".h2npress-attention-block__type_Warning .h2npress-attention-block__markup h2");
        Assert.Equal("h", header.Id);
        Assert.Equal("H", header.TextContent);

        var image = RenderMarkup(":::tip\n![img](x.png)\n:::").Find(".h2npress-attention-block__markup img.h2npress-img");
        Assert.Equal("https://img.example/x.png", image.GetAttribute("src"));
    }

    [Fact]
    public void Link_and_image_render_with_their_urls()
    {
        // The underscores in the link target must survive as written rather than being read as
        // emphasis markers.
        var view = RenderMarkup("see [link](http://x.com/a_b_c)\n![alt](img/p.png)");

        var link = view.Find("p.h2npress-p a");
        Assert.Equal("http://x.com/a_b_c", link.GetAttribute("href"));
        Assert.Equal("link", link.TextContent);
        // The relative path img/p.png is joined to the ImagesUrl prefix, while the link above
        // keeps its absolute address unchanged.
        var image = view.Find("img.h2npress-img");
        Assert.Equal("https://img.example/img/p.png", image.GetAttribute("src"));
        Assert.Equal("alt", image.GetAttribute("alt"));
    }

    [Fact]
    public void List_renders_each_item()
    {
        // Only direct li children of the list are counted. TextContent drops the strong tag, so
        // the second item still reads b, and the tag itself is checked separately.
        var items = RenderMarkup("* a\n* **b**").FindAll("ul.h2npress-ul > li");

        Assert.Equal(new[] { "a", "b" }, items.Select(item => item.TextContent));
        Assert.NotNull(items[1].QuerySelector("strong"));
    }
}
