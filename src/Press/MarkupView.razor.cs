/*
 * Renders a parsed Markup tree as Blazor output by recursion. A root view (IsRoot, the default)
 * groups the markup's items into blocks with MarkupHelper.GetBlocks, wraps them in a styled div
 * and renders each one through RenderBlocks. A nested view skips both steps and sends each item
 * through RenderItem, which handles inline formatting and passes any block item back to
 * RenderBlocks. Most formatting cases render their inner Markup by opening another MarkupView
 * through AddNestedView, so each level of nesting is its own component instance. ImagesUrl arrives
 * as a cascading value and is the prefix for every image source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using calsalia.com.client.Components.Common;

namespace calsalia.com.client.Press;

public class MarkupView : BaseComponent
{
    /// <summary>
    /// Cascaded by name from an ancestor. With no provider of that name it stays null, and image
    /// sources become just the item's Source, because null concatenates as an empty string.
    /// </summary>
    [CascadingParameter(Name = "ImagesUrl")]
    public string ImagesUrl { get; set; } = null!;

    /// <summary>
    /// The tree to render. Both render paths read it without a null check, so it must be set.
    /// </summary>
    [Parameter]
    public Markup Markup { get; set; } = null!;

    /// <summary>
    /// True by default, so any MarkupView opened without setting it renders as a root with its own
    /// wrapper and block grouping. The spoiler content is one such view.
    /// </summary>
    [Parameter]
    public bool IsRoot { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nested path: items render one after another with no wrapper element, so they flow inside
        // whatever element the parent opened, such as an h1 or strong.
        if (!IsRoot)
        {
            foreach (var item in Markup.Items)
                RenderItem(builder, item);
            return;
        }

        // Materialized to a List because RenderBlocks indexes into it and may jump the index
        // forward over a run of snippets.
        var blocks = MarkupHelper.GetBlocks(Markup).ToList();
        builder.OpenElement(0, "div");
        // Class comes from BaseComponent and is appended after a space, so a caller's extra
        // classes join the fixed one.
        builder.AddAttribute(1, "class", "h2npress-markup " + Class);
        RenderBlocks(builder, blocks);
        builder.CloseElement();
    }

    /// <summary>
    /// Block rendering of the root; nested views send their block items here too, without the
    /// root's wrapper div.
    /// </summary>
    private void RenderBlocks(RenderTreeBuilder builder, List<IBlock> blocks)
    {
        // A for loop is used instead of foreach because the snippet case advances index itself.
        for (var index = 0; index < blocks.Count; index++)
        {
            var block = blocks[index];
            switch (block)
            {
                case HeaderOneItem headerOneItem:
                    builder.OpenElement(2, "h1");
                    builder.AddAttribute(3, "class", "h2npress-h1");
                    // The id is taken from the heading's flattened plain text, not from its
                    // markup, through RenderToText and then GetHeaderId.
                    builder.AddAttribute(4, "id", MarkupHelper.GetHeaderId(MarkupHelper.RenderToText(headerOneItem.Title)));
                    // AddNestedView uses three sequence numbers starting at the one passed (5, 6
                    // and 7 here), which is why the next case starts at 8. Blazor's diffing
                    // expects each source position to keep its own fixed sequence number, so new
                    // cases need numbers that don't collide.
                    AddNestedView(builder, 5, headerOneItem.Title, false);
                    builder.CloseElement();
                    break;
                case HeaderTwoItem headerTwoItem:
                    builder.OpenElement(8, "h2");
                    builder.AddAttribute(9, "class", "h2npress-h2");
                    builder.AddAttribute(10, "id", MarkupHelper.GetHeaderId(MarkupHelper.RenderToText(headerTwoItem.Title)));
                    AddNestedView(builder, 11, headerTwoItem.Title, false);
                    builder.CloseElement();
                    break;
                case HeaderThreeItem headerThreeItem:
                    builder.OpenElement(14, "h3");
                    builder.AddAttribute(15, "class", "h2npress-h3");
                    builder.AddAttribute(16, "id", MarkupHelper.GetHeaderId(MarkupHelper.RenderToText(headerThreeItem.Title)));
                    AddNestedView(builder, 17, headerThreeItem.Title, false);
                    builder.CloseElement();
                    break;
                case LeadItem leadItem:
                    builder.OpenElement(20, "p");
                    builder.AddAttribute(21, "class", "h2npress-lead");
                    AddNestedView(builder, 22, leadItem.Content, false);
                    builder.CloseElement();
                    break;
                case ImageItem imageItem:
                    // Plain concatenation, unlike the NavigationHelper.AppendUrl used for author
                    // photos, so ImagesUrl must already end where Source can follow directly.
                    var imageUrl = ImagesUrl + imageItem.Source;
                    builder.OpenElement(25, "img");
                    builder.AddAttribute(26, "class", "h2npress-img");
                    builder.AddAttribute(27, "src", imageUrl);
                    builder.AddAttribute(28, "alt", imageItem.Alt);
                    // JavaScriptStringEncode escapes quotes and backslashes so the URL stays
                    // inside the single-quoted string of the inline handler. The handler is a
                    // plain attribute string run by the browser, not a Blazor event.
                    builder.AddAttribute(29, "onclick", "window.open('" + HttpUtility.JavaScriptStringEncode(imageUrl) + "')");
                    builder.CloseElement();
                    break;
                case ListItem listItem:
                    builder.OpenComponent<ListItemMarkupView>(30);
                    builder.AddAttribute(31, "ListItem", listItem);
                    builder.CloseComponent();
                    break;
                case Paragraph paragraph:
                    builder.OpenElement(32, "p");
                    builder.AddAttribute(33, "class", "h2npress-p");
                    // Paragraph items go straight to RenderItem in this component rather than
                    // through a nested view, so the inline items share the p element without an
                    // extra component level.
                    foreach (var item in paragraph.Items)
                        RenderItem(builder, item);
                    builder.CloseElement();
                    break;
                case QuoteItem quoteItem:
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "h2npress-quote");
                    // Passing true makes the quote content a root view with its own wrapper div
                    // and block grouping, so a quote can hold headings, lists and other blocks.
                    AddNestedView(builder, 36, quoteItem.Content, true);
                    builder.CloseElement();
                    break;
                case SpoilItem spoilItem:
                    builder.OpenElement(39, "details");
                    // The summary label is a fixed literal. The content after it is a separate
                    // MarkupView whose IsRoot keeps its default of true.
                    builder.AddMarkupContent(40, "<summary>Spoil</summary>\r\n                        ");
                    builder.OpenComponent<MarkupView>(41);
                    builder.AddAttribute(42, "Markup", spoilItem.Content);
                    builder.CloseComponent();
                    builder.CloseElement();
                    break;
                case YouTubeItem youTubeItem:
                    // When no video id can be extracted, a fixed text span takes the iframe's
                    // place instead of throwing.
                    if (YouTube.TryGetYoutubeVideoId(youTubeItem.Source, out var videoId))
                    {
                        builder.OpenElement(43, "iframe");
                        builder.AddAttribute(44, "class", "h2npress-youtube-video");
                        // The embed URL is built from the extracted id, not from the original
                        // link. The start query is handed to CssHelper.If together with whether a
                        // start time was parsed from the same source.
                        builder.AddAttribute(45, "src", "https://www.youtube.com/embed/" + videoId
                            + CssHelper.If(YouTube.TryGetYoutubeStartTime(youTubeItem.Source, out var startTime), $"?start={startTime}"));
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(46, "<span>Broken YouTube Link</span>");
                    }
                    break;
                case AttentionBlockItem attentionBlockItem:
                    builder.OpenElement(47, "div");
                    // The Type enum member's name is appended to a modifier class, so renaming an
                    // enum member changes the CSS class that styles that block.
                    builder.AddAttribute(48, "class", "h2npress-attention-block h2npress-attention-block__type_" + attentionBlockItem.Type.ToString());
                    builder.AddMarkupContent(49, "<div class=\"h2npress-attention-block__before-markup\"></div>\r\n                        ");
                    builder.OpenElement(50, "div");
                    builder.AddAttribute(51, "class", "h2npress-attention-block__markup");
                    AddNestedView(builder, 52, attentionBlockItem.Content, false);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                case HtmlItem htmlItem:
                    // Casting to MarkupString makes Blazor insert the string as raw HTML, without
                    // encoding.
                    builder.AddContent(55, (MarkupString) htmlItem.Html);
                    break;
                case SnippetItem snippetItem:
                    // TryGetSnippetsStack inspects the blocks around this index. When it succeeds,
                    // its list is rendered as one stack view.
                    if (MarkupHelper.TryGetSnippetsStack(blocks, index, out var snippetItems))
                    {
                        builder.OpenComponent<MarkupSnippetStackView>(56);
                        builder.AddAttribute(57, "SnippetItems", snippetItems);
                        builder.CloseComponent();
                        // Moves index past the rest of the stack. With the loop's own increment, a
                        // stack of 3 found at index 4 leaves index at 6, and the next pass starts
                        // at 7.
                        index += snippetItems.Count - 1;
                    }
                    else
                    {
                        // A lone snippet still uses the stack view, given a one-element list and
                        // its own sequence numbers.
                        builder.OpenComponent<MarkupSnippetStackView>(58);
                        builder.AddAttribute(59, "SnippetItems", Collections.ToSingleList(snippetItem));
                        builder.CloseComponent();
                    }
                    break;
                // Any block type without a case here throws during rendering, so a new IBlock type
                // needs a case of its own.
                default: throw new ArgumentOutOfRangeException(nameof(block));
            }
        }
    }

    /// <summary>
    /// Opens a child MarkupView at sequence, sequence + 1 and sequence + 2. Callers therefore leave
    /// a gap of three after the number they pass.
    /// </summary>
    private static void AddNestedView(RenderTreeBuilder builder, int sequence, Markup markup, bool isRoot)
    {
        builder.OpenComponent<MarkupView>(sequence);
        builder.AddAttribute(sequence + 1, "Markup", markup);
        builder.AddAttribute(sequence + 2, "IsRoot", isRoot);
        builder.CloseComponent();
    }

    private void RenderItem(RenderTreeBuilder builder, IMarkupItem item)
    {
        // The first matching case wins. HtmlItem and ListItem therefore render through their own
        // cases here even if they are also blocks, and never reach the IBlock case.
        switch (item)
        {
            // Bold-italic nests em inside strong, with the class only on strong.
            case BoldItalicItem boldItalicItem:
                builder.OpenElement(60, "strong");
                builder.AddAttribute(61, "class", "h2npress-strong");
                builder.OpenElement(62, "em");
                AddNestedView(builder, 63, boldItalicItem.Content, false);
                builder.CloseElement();
                builder.CloseElement();
                break;
            case BoldItem boldItem:
                builder.OpenElement(66, "strong");
                builder.AddAttribute(67, "class", "h2npress-strong");
                AddNestedView(builder, 68, boldItem.Content, false);
                builder.CloseElement();
                break;
            case CodeItem codeItem:
                builder.OpenElement(71, "code");
                builder.AddAttribute(72, "class", "h2npress-code");
                AddNestedView(builder, 73, codeItem.Content, false);
                builder.CloseElement();
                break;
            case ColorItem colorItem:
                builder.OpenElement(76, "span");
                // Color becomes the whole style attribute, so it must hold a full CSS declaration
                // rather than a bare color value.
                builder.AddAttribute(77, "style", colorItem.Color);
                AddNestedView(builder, 78, colorItem.Content, false);
                builder.CloseElement();
                break;
            // Needs its own case, or it would reach default and throw. It renders nothing.
            case EmptyMarkupItem _:
                break;
            case ItalicItem italicItem:
                builder.OpenElement(81, "em");
                builder.AddAttribute(82, "class", "h2npress-em");
                AddNestedView(builder, 83, italicItem.Content, false);
                builder.CloseElement();
                break;
            case LineBreakItem _:
                builder.AddMarkupContent(86, "<br>");
                break;
            case LinkItem linkItem:
                builder.OpenComponent<HyperLink>(87);
                builder.AddAttribute(88, "LinkStyle", LinkStyle.Primary);
                builder.AddAttribute(89, "Href", linkItem.Url);
                // The title is rendered by a nested view inside HyperLink's ChildContent fragment,
                // so it becomes the link's content rather than a sibling of the link.
                builder.AddAttribute(90, "ChildContent", new RenderFragment(linkBuilder => AddNestedView(linkBuilder, 91, linkItem.Title, false)));
                builder.CloseComponent();
                break;
            case PlainTextItem plainTextItem:
                builder.OpenElement(94, "span");
                // AddContent with a string encodes it as text, so markup characters in plain text
                // show literally.
                builder.AddContent(95, plainTextItem.Value);
                builder.CloseElement();
                break;
            case StrikeThroughItem strikeThroughItem:
                builder.OpenElement(96, "s");
                builder.AddAttribute(97, "class", "h2npress-s");
                AddNestedView(builder, 98, strikeThroughItem.Content, false);
                builder.CloseElement();
                break;
            case UnderlinedItem underlinedItem:
                builder.OpenElement(101, "u");
                builder.AddAttribute(102, "class", "h2npress-u");
                AddNestedView(builder, 103, underlinedItem.Content, false);
                builder.CloseElement();
                break;
            case HtmlItem htmlItem:
                builder.AddContent(106, (MarkupString) htmlItem.Html);
                break;
            case ListItem listItem:
                builder.OpenComponent<ListItemMarkupView>(107);
                builder.AddAttribute(108, "ListItem", listItem);
                builder.CloseComponent();
                break;
            // Block items in a nested view (attention block content, titles) render as the root
            // renders them.
            case IBlock block:
                RenderBlocks(builder, Collections.ToSingleList(block));
                break;
            // Unknown inline types throw, just as unknown blocks do.
            default: throw new ArgumentOutOfRangeException(nameof(item));
        }
    }
}
