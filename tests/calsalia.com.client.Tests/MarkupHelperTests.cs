/*
 * Tests the Press markup parser. ParseMarkup is checked for headers, bold, italic, links, lists,
 * tip blocks and its fallback to a single plain-text item. The remaining tests cover the
 * lower-level ParseTags tag sequence and the tag tree reader.
 */
using System.Linq;
using calsalia.com.client.Press;
using Xunit;

namespace calsalia.com.client.Tests;

public class MarkupHelperTests
{
    [Fact]
    public void Header_line_and_bold_text_are_parsed()
    {
        // The header ends at the newline; the text after it becomes separate top-level items.
        Markup markup = "# Title\nHello **world**".ParseMarkup();

        Assert.Collection(markup.Items,
            item => Assert.Equal(new IMarkupItem[] { new PlainTextItem("Title") }, Assert.IsType<HeaderOneItem>(item).Title.Items),
            item => Assert.Equal(new PlainTextItem("Hello "), item),
            item => Assert.Equal(new IMarkupItem[] { new PlainTextItem("world") }, Assert.IsType<BoldItem>(item).Content.Items));
    }

    [Fact]
    public void Link_keeps_its_url_literally_and_renders_to_its_title()
    {
        // The underscores in the URL are not read as markup, and ToString renders a link as its
        // title only.
        Markup markup = "see [t](http://x.com/a_b_c)".ParseMarkup();

        LinkItem link = Assert.IsType<LinkItem>(markup.Items[^1]);
        Assert.Equal("http://x.com/a_b_c", link.Url);
        Assert.Equal(new IMarkupItem[] { new PlainTextItem("t") }, link.Title.Items);
        Assert.Equal("see t", markup.ToString());
    }

    [Fact]
    public void Consecutive_bullets_become_one_list()
    {
        // Two bullet lines in a row give a single ListItem that holds both.
        ListItem list = Assert.IsType<ListItem>(Assert.Single("* a\n* b".ParseMarkup().Items));

        Assert.Equal(MarkupListStyle.Bullets, list.Style);
        Assert.Equal(new[] { "a", "b" }, list.Items.Select(item => item.ToString()));
    }

    [Fact]
    public void Tip_block_spans_lines_and_is_trimmed()
    {
        // The text between the :::tip and ::: lines loses its surrounding newlines.
        var block = Assert.IsType<AttentionBlockItem>(Assert.Single(":::tip\nBe careful\n:::".ParseMarkup().Items));

        Assert.Equal(AttentionBlockType.Tip, block.Type);
        Assert.Equal(new IMarkupItem[] { new PlainTextItem("Be careful") }, block.Content.Items);
    }

    /// <summary>
    /// Cross-nested tags pass Normalize but make the tree builder throw, so ParseMarkup's catch
    /// returns the whole input, header included. An unclosed tag is instead kept as text by
    /// Normalize.
    /// </summary>
    [Theory]
    [InlineData("# Title\n*a **b* c**")]
    [InlineData(":::tip\n*a **b* c**\n:::")]
    [InlineData("**unclosed")]
    public void Input_that_cannot_be_parsed_stays_one_plain_text_item(string input)
    {
        Assert.Equal(new PlainTextItem(input), Assert.Single(input.ParseMarkup().Items));
    }

    [Fact]
    public void Marker_after_a_closed_pair_stays_text()
    {
        // The first two asterisks make an italic around a. The third has no partner, so it stays
        // as text joined to b.
        Markup markup = "*a*b*".ParseMarkup();

        Assert.Collection(markup.Items,
            item => Assert.Equal(new IMarkupItem[] { new PlainTextItem("a") }, Assert.IsType<ItalicItem>(item).Content.Items),
            item => Assert.Equal(new PlainTextItem("b*"), item));
    }

    [Fact]
    public void Text_before_an_html_block_keeps_its_place_and_the_tags_end_once()
    {
        // The text before the html block is its own PlainText tag, the inner content is one
        // PlainText tag, and EndOfFile appears only once.
        Assert.Equal(new[] { TagType.PlainText, TagType.OpenHtml, TagType.PlainText, TagType.CloseHtml, TagType.EndOfFile },
            "see <html><b>x</b></html>".ParseTags().Select(tag => tag.GetTagType()));
    }

    [Fact]
    public void Siblings_till_end_include_the_last_one()
    {
        var tree = new TagTree(new List<ITagTreeItem> { new PlainTagTreeItem(new PlainTextTag("a")), new PlainTagTreeItem(new PlainTextTag("b")) });

        // Reading from the first item through the end returns both siblings, so their
        // concatenation is "ab".
        Assert.Equal("ab", string.Concat(tree.GetTagTreeReader().GetAllSiblingsTillEnd()));
    }
}
