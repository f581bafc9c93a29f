/*
 * Turns a raw string into a Markup of items through a fixed chain of steps. The string is read
 * into tags, and tags without a match become plain text. The remaining tags are nested into a
 * TagTree, which becomes markup items that are then merged, collapsed and trimmed. The same
 * helpers render markup back to text, split it into blocks and paragraphs, and find headers, leads
 * and paragraphs. Which kind a tag is depends on attributes placed on TagType values (Opening,
 * Closing, Inline, EncloseLine, FreeEnd, Literal), so changing those attributes changes how input
 * is parsed.
 */
namespace calsalia.com.client.Press;
using GraphQL;
using System.Collections.Immutable;
using System.Reflection;
using System.Text;
using System.Web;

public static class MarkupHelper
{
    public const char Cr = '\r';
    public const char Lf = '\n';
    public const string NewLine = "\r\n";

    /// <summary>
    /// The order of steps matters. Normalize runs before GetTagTree, so every opening tag that
    /// reaches the tree has already been matched ahead. Opening tags that could not be matched have
    /// already been turned into plain text.
    /// </summary>
    public static Markup ParseMarkup(this string @string)
    {
        try
        {
            return @string
                .ParseTags().ToList()
                .Normalize()
                .GetTagTree()
                .GetMarkup()
                .TrimSpaces();
        }
        catch (Exception)
        {
            // If any exception is thrown while parsing, the whole input is returned unparsed as a
            // single plain-text item, so a malformed string still displays.
            return new Markup(ImmutableList<IMarkupItem>.Empty.Add(new PlainTextItem(@string)));
        }
    }

    /// <summary>
    /// Concatenates the text form of each top-level item with no separators, so line breaks only
    /// appear where an item's own text form produces them.
    /// </summary>
    public static string RenderToText(this Markup markup)
    {
        StringBuilder builder = new();

        foreach (IMarkupItem item in markup.Items)
            builder.Append(item.RenderToText());

        return builder.ToString();
    }

    public static string RenderToText(this Paragraph paragraph)
    {
        StringBuilder builder = new();

        foreach (IMarkupItem item in paragraph.Items)
            builder.Append(item.RenderToText());

        return builder.ToString();
    }

    public static IEnumerable<ITag> ParseTags(this string @string) =>
        @string.ToTagParser().ReadTags();

    /// <summary>
    /// Walks the tags once and decides for each whether it stays a tag or whether its literal joins
    /// a running text buffer. Neighbouring text pieces, including rejected tag literals, end up
    /// merged into one PlainTextTag.
    /// </summary>
    public static List<ITag> Normalize(this List<ITag> tags)
    {
        List<ITag> result = new();
        TagReader reader = tags.GetTagReader();
        StringBuilder plainText = new();

        // Called before every tag that is kept, so buffered text lands ahead of it and source
        // order is preserved; an empty buffer adds nothing.
        void FlushPlainText()
        {
            if (plainText.Length > 0)
            {
                result.Add(plainText.ToTextTag());
                plainText = new StringBuilder();
            }
        }

        // Holds closing tags that have already been matched to a kept opening tag, found through
        // the tags' Equals and GetHashCode.
        HashSet<ITag> verifiedClosingTags = new();
        while (reader.HasNext)
        {
            ITag current = reader.NextTag;
            // The current tag is consumed before any lookahead, so the searches below look only at
            // tags after it.
            reader.SkipOne();

            if (current.IsFreeEndTag())
            {
                // A free-end tag is kept only if an ending tag for it lies ahead; otherwise its
                // literal is written out as text.
                if (reader.TryGetEndingTagNext(current, out _))
                {
                    FlushPlainText();
                    result.Add(current);
                }
                else
                {
                    plainText.Append(current.Literal);
                }
            }
            else if (current.IsOpeningTag())
            {
                // A non-inline opening tag may be closed anywhere ahead; an inline tag must be
                // closed before the next line break, otherwise its literal is kept as plain text.
                // The matched closing tag is recorded so that it is kept when it is reached later;
                // a tag already recorded so closes its pair and opens nothing.
                if (!verifiedClosingTags.Contains(current) && ((!current.IsInlineTag() && reader.TryGetClosingTagNext(current, out ITag? closingTag))
                    || reader.TryGetClosingTagUntilLineBreak(current, out closingTag)))
                {
                    verifiedClosingTags.Add(closingTag);
                    FlushPlainText();
                    result.Add(current);
                }
                else if (current.IsClosingTag() && verifiedClosingTags.Contains(current))
                {
                    FlushPlainText();
                    result.Add(current);
                }
                else
                {
                    plainText.Append(current.Literal);
                }
            }
            else if (current.IsClosingTag())
            {
                // A closing tag is kept only if an earlier opening tag matched it; a stray closing
                // tag becomes literal text.
                if (verifiedClosingTags.Contains(current))
                {
                    FlushPlainText();
                    result.Add(current);
                }
                else
                {
                    plainText.Append(current.Literal);
                }
            }
            else
            {
                // Other tags that are neither opening nor closing, for example structural ones,
                // are kept and end the current text run.
                if (current is PlainTextTag textTag)
                {
                    plainText.Append(textTag.Literal);
                }
                else
                {
                    FlushPlainText();
                    result.Add(current);
                }
            }
        }

        // Flushes text that follows the last kept tag.
        FlushPlainText();

        return result;
    }

    /// <summary>
    /// SquashPlainText runs before TrimMultipleSpaces, so whitespace is collapsed across what used
    /// to be separate text items. ToList is needed because RemoveExcessiveLineBreaks counts and
    /// indexes its input.
    /// </summary>
    public static Markup GetMarkup(this TagTree tagTree) =>
        new(tagTree
            .GetTagTreeReader()
            .ReadMarkupItems()
            .SquashQuotes()
            .SquashPlainText()
            .TrimMultipleSpaces()
            .ToList()
            .RemoveExcessiveLineBreaks()
            .ToImmutableList());

    /// <summary>
    /// Merges each run of consecutive QuoteItems into one, joined by line breaks. For example,
    /// Quote(A), Quote(B), Text becomes Quote(A, LineBreak, B), Text. Every other item passes
    /// through in order.
    /// </summary>
    public static IEnumerable<IMarkupItem> SquashQuotes(this List<IMarkupItem> items)
    {
        QuoteItem? previousQuote = null;
        foreach (IMarkupItem item in items)
        {
            if (item is not QuoteItem quote)
            {
                if (previousQuote != null)
                {
                    yield return previousQuote;
                }

                previousQuote = null;
                yield return item;
            }
            else if (previousQuote == null)
            {
                previousQuote = quote;
            }
            else
            {
                previousQuote = previousQuote.AppendQuote(quote);
            }
        }

        // Emits a quote run that reaches the end of the list.
        if (previousQuote != null)
        {
            yield return previousQuote;
        }
    }

    /// <summary>
    /// Concatenates consecutive PlainTextItems, so "ab" followed by "cd" becomes one item "abcd";
    /// other items end a run and pass through unchanged.
    /// </summary>
    public static IEnumerable<IMarkupItem> SquashPlainText(this IEnumerable<IMarkupItem> items)
    {
        PlainTextItem? previousItem = null;
        foreach (IMarkupItem item in items)
        {
            if (item is not PlainTextItem textItem)
            {
                if (previousItem != null)
                {
                    yield return previousItem;
                }

                previousItem = null;
                yield return item;
            }
            else if (previousItem == null)
            {
                previousItem = textItem;
            }
            else
            {
                previousItem = new PlainTextItem(previousItem.Value + textItem.Value);
            }
        }

        if (previousItem != null)
        {
            yield return previousItem;
        }
    }

    public static IEnumerable<IMarkupItem> RemoveExcessiveLineBreaks(this IList<IMarkupItem> items)
    {
        // A single item is returned as it is, even if it is a line break.
        if (items.Count == 1)
        {
            yield return items[0];
            yield break;
        }
        else if (items.All(x => x.IsLineBreak()))
        {
            yield return new LineBreakItem();
            yield break;
        }

        // Strips leading and trailing line breaks. The list has at least one non-line-break item
        // at this point, so it stays non-empty.
        items = items
            .SkipWhile(x => x.IsLineBreak())
            .Reverse()
            .SkipWhile(x => x.IsLineBreak())
            .Reverse()
            .ToList();

        IMarkupItem? previous = null;
        foreach ((_, IMarkupItem item) in items.WithIndex())
        {
            // An item is kept unless both it and the last kept item are line breaks. For example,
            // Text, LB, LB, LB, Text becomes Text, LB, Text.
            if (!item.IsLineBreak() || previous == null || !previous.IsLineBreak())
            {
                previous = item;
                yield return item;
            }
        }
    }

    /// <summary>
    /// Replaces each plain-text item with one built from Strings.RemoveExcessiveWhiteSpace of its
    /// value; all other items pass through untouched.
    /// </summary>
    public static IEnumerable<IMarkupItem> TrimMultipleSpaces(this IEnumerable<IMarkupItem> items)
    {
        foreach (IMarkupItem item in items)
        {
            if (item is not PlainTextItem plainTextItem)
            {
                yield return item;
                continue;
            }

            yield return Strings
                .RemoveExcessiveWhiteSpace(plainTextItem.Value)
                .ToPlainTextMarkupItem();
        }
    }

    /// <summary>
    /// Works recursively, rebuilding the markup after each step. It drops leading line breaks and
    /// whitespace-only leading text, left-trims the first text item, drops trailing line breaks and
    /// right-trims the last text item.
    /// </summary>
    public static Markup TrimSpaces(this Markup markup)
    {
        ImmutableList<IMarkupItem> result = markup.Items;

        // An empty markup is returned as it is; this also ends the recursion once every item has
        // been stripped.
        if (markup.Items.Count == 0)
        {
            return markup;
        }

        if (markup.Items[0] is LineBreakItem)
        {
            return new Markup(markup.Items.RemoveAt(0)).TrimSpaces();
        }

        if (markup.Items[0] is PlainTextItem head)
        {
            if (head.IsEmptyOrWhitespace())
            {
                return new Markup(markup.Items.RemoveAt(0)).TrimSpaces();
            }

            result = result.SetItem(0, head.Value.TrimStart().ToPlainTextMarkupItem());
        }

        // At this point result has at least one item, because every path that removes an item has
        // recursed.
        IMarkupItem last = result.Last();
        if (last is LineBreakItem)
        {
            return new Markup(result.RemoveLast()).TrimSpaces();
        }

        if (last is PlainTextItem tail)
        {
            // A trailing whitespace-only text item is kept, trimmed down to an empty string.
            result = result.SetItem(result.Count - 1, tail.Value.TrimEnd().ToPlainTextMarkupItem());
        }

        return result.ToMarkup();
    }

    /// <summary>
    /// Splits markup into blocks. IBlock items are emitted on their own, and line breaks end the
    /// current paragraph without producing output. All other items collect into a Paragraph. For
    /// example, Text, LB, Text, Block, Text gives Paragraph, Paragraph, Block, Paragraph.
    /// </summary>
    public static IEnumerable<IBlock> GetBlocks(this Markup markup)
    {
        ImmutableList<IMarkupItem>.Builder paragraphItems = ImmutableList.CreateBuilder<IMarkupItem>();

        foreach (IMarkupItem item in markup.Items)
        {
            // An HtmlItem stays inline when a paragraph is already open; otherwise the branches
            // below treat it like any other item.
            if (item is HtmlItem && paragraphItems.Count != 0)
            {
                paragraphItems.Add(item);
            }
            else if (item is IBlock or LineBreakItem)
            {
                if (paragraphItems.Count > 0)
                {
                    yield return new Paragraph(paragraphItems.ToImmutable());
                    // A fresh builder is created after taking the immutable snapshot, so the
                    // emitted paragraph is not changed by later items.
                    paragraphItems = ImmutableList.CreateBuilder<IMarkupItem>();
                }

                if (item is IBlock block)
                {
                    yield return block;
                }
            }
            else
            {
                paragraphItems.Add(item);
            }
        }

        if (paragraphItems.Count > 0)
        {
            yield return new Paragraph(paragraphItems.ToImmutable());
        }
    }

    /// <summary>
    /// Maps a leaf tag to an item: text becomes a text item, a line break becomes a LineBreakItem
    /// and end of file becomes an EmptyMarkupItem. Any other tag is kept as its literal text.
    /// </summary>
    public static IMarkupItem GetMarkupItem(this PlainTagTreeItem item) =>
        item.Tag switch
        {
            PlainTextTag textTag => textTag.Value.ToPlainTextMarkupItem(),
            StaticTag staticTag => staticTag.Type switch
            {
                TagType.LineBreak => new LineBreakItem(),
                TagType.EndOfFile => new EmptyMarkupItem(),
                _ => staticTag.Literal.ToPlainTextMarkupItem(),
            },
            _ => item.Tag.Literal.ToPlainTextMarkupItem(),
        };

    /// <summary>
    /// Yields the literal and a StaticTag factory for each TagType that has a Literal attribute but
    /// no EncloseLine attribute. Since C# 5 the foreach variable is fresh on each pass, so each
    /// factory keeps its own type.
    /// </summary>
    public static IEnumerable<(string, Func<string, ITag>)> GetAllLiteralTags()
    {
        foreach (TagType tagType in Enum.GetValues<TagType>())
        {
            if (Attributes.TryGetEnumAttribute(tagType, out LiteralAttribute? literalAttribute)
                && !Attributes.EnumHasAttribute<EncloseLineAttribute>(tagType))
            {
                yield return (literalAttribute.Value, new Func<string, ITag>(literal => new StaticTag(tagType, literal)));
            }
        }
    }

    /// <summary>
    /// Decides whether closingTag ends openingTag. A tag that is not opening is never closed. A
    /// line break or end of file closes only non-inline tags that enclose a line. For example, a
    /// StaticTag OpenParenthesis is closed by a CloseParenthesis, as GetClosingTagType maps it;
    /// other tag classes throw.
    /// </summary>
    public static bool Closes(this ITag closingTag, ITag openingTag)
    {
        if (!openingTag.IsOpeningTag())
        {
            return false;
        }

        if (closingTag.IsLineBreak() || closingTag.IsEndOfFile())
        {
            if (openingTag.IsInlineTag())
            {
                return false;
            }
            else if (openingTag.EnclosesLine())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return openingTag switch
        {
            PlainTextTag _ => closingTag.IsStaticType(TagType.LineBreak),
            StaticTag staticTag => closingTag.GetTagType() == staticTag.Type.GetClosingTagType(),
            _ => throw new InvalidOperationException(openingTag.GetType().ToString()),
        };
    }

    /// <summary>
    /// Self-paired styles close on their own type, line-level blocks close at LineBreak, and
    /// component tags close on CustomComponent. Any unlisted type throws, so a new opening type
    /// must be added here before Closes is used with it.
    /// </summary>
    public static TagType GetClosingTagType(this TagType tagType) =>
        tagType switch
        {
            TagType.Italic => TagType.Italic,
            TagType.Underline => TagType.Underline,
            TagType.Bold => TagType.Bold,
            TagType.BoldItalic => TagType.BoldItalic,
            TagType.OpenParenthesis => TagType.CloseParenthesis,
            TagType.OpenedBracket => TagType.ClosedBracket,
            TagType.Code => TagType.Code,
            TagType.ListItemBullet => TagType.LineBreak,
            TagType.HeaderOne => TagType.LineBreak,
            TagType.HeaderTwo => TagType.LineBreak,
            TagType.HeaderThree => TagType.LineBreak,
            TagType.Lead => TagType.LineBreak,
            TagType.BlockQuote => TagType.LineBreak,
            TagType.Tip => TagType.CustomComponent,
            TagType.Warning => TagType.CustomComponent,
            TagType.Danger => TagType.CustomComponent,
            TagType.Youtube => TagType.CustomComponent,
            TagType.OpenSnippet => TagType.CustomComponent,
            TagType.OpenHtml => TagType.CloseHtml,
            _ => throw new ArgumentOutOfRangeException(nameof(tagType), tagType, null),
        };

    /// <summary>
    /// Only a BBListItem is supported; it ends at the next BBListItem, a line break or end of file,
    /// and any other opening tag throws.
    /// </summary>
    public static bool IsEndedBy(this ITag openingTag, ITag tag)
    {
        return openingTag switch
        {
            StaticTag { Type: TagType.BBListItem } _ =>
                tag.GetTagType() == TagType.BBListItem || tag.IsLineBreak() || tag.IsEndOfFile(),
            _ => throw new NotImplementedException(openingTag.GetType().Name),
        };
    }

    /// <summary>
    /// A StaticTag carries its type directly; any other tag class must declare a TagTypeAttribute
    /// or this throws, and so does every predicate below that is built on it.
    /// </summary>
    public static TagType GetTagType(this ITag tag)
    {
        return tag switch
        {
            StaticTag staticTag => staticTag.Type,
            _ when tag.TryGetAttribute(out TagTypeAttribute? attribute) => attribute.Value,
            _ => throw new NotImplementedException(tag.GetType().Name),
        };
    }

    public static TagParser ToTagParser(this string @string)
        => new(@string);

    public static TagReader GetTagReader(this List<ITag> tags)
        => new(tags);

    public static StaticTag ToStaticTag(this TagType tagType, string literal)
        => new(tagType, literal);

    public static bool IsLiteralTag(this TagType tagType)
        => Attributes.EnumHasAttribute<LiteralAttribute>(tagType);

    public static PlainTextTag ToTextTag(this StringBuilder @string)
        => new(@string.ToString());


    public static PlainTextTag ToTextTag(this string @string)
        => new(@string);


    /// <summary>
    /// Reads the Opening and Closing attributes of the tag's type; one type may carry both, which
    /// is the case Normalize handles when a tag closes a pair it matched earlier.
    /// </summary>
    public static bool IsOpeningTag(this ITag tag)
        => tag.GetTagType().IsOpeningTag();


    public static bool IsClosingTag(this ITag tag)
        => tag.GetTagType().IsClosingTag();

    public static bool IsClosingTag(this TagType tagType)
        => Attributes.EnumHasAttribute<ClosingAttribute>(tagType);

    public static bool IsOpeningTag(this TagType tagType)
        => Attributes.EnumHasAttribute<OpeningAttribute>(tagType);

    public static bool IsInlineTag(this ITag tag)
        => Attributes.EnumHasAttribute<InlineAttribute>(tag.GetTagType());

    public static bool EnclosesLine(this ITag tag)
        => Attributes.EnumHasAttribute<EncloseLineAttribute>(tag.GetTagType());

    /// <summary>
    /// Only a StaticTag of type LineBreak counts, even if another tag class reports LineBreak
    /// through its attribute.
    /// </summary>
    public static bool IsLineBreak(this ITag tag)
        => tag is StaticTag staticTag && staticTag.Type == TagType.LineBreak;

    public static bool IsEndOfFile(this ITag tag)
        => tag is StaticTag staticTag && staticTag.Type == TagType.EndOfFile;

    public static bool IsBBListItemTag(this ITag tag)
        => tag.IsStaticType(TagType.BBListItem);

    public static bool IsNode(this ITagTreeItem item)
        => item is TagTreeNode;

    public static bool IsNode(this ITagTreeItem item, TagType openingTagType)
        => item is TagTreeNode node && node.OpeningTag.GetTagType() == openingTagType;

    public static bool IsStaticType(this ITag tag, TagType tagType)
        => tag is StaticTag staticTag && staticTag.Type == tagType;

    public static bool IsFreeEndTag(this TagType type)
        => Attributes.EnumHasAttribute<FreeEndAttribute>(type);

    public static bool IsFreeEndTag(this ITag tag)
        => tag.GetTagType().IsFreeEndTag();

    public static bool IsLineBreak(this ITagTreeItem item)
        => item is PlainTagTreeItem p && p.Type == TagType.LineBreak;

    public static string GetLiteral(this TagType type)
        => Attributes.GetEnumAttribute<LiteralAttribute>(type).Value;

    public static IEnumerable<ITag> ExceptEndOfFileTag(this IEnumerable<ITag> tag) =>
        tag.Where(x => !x.IsEndOfFile());

    public static TagTreeReader GetTagTreeReader(this TagTree tagTree)
        => new(tagTree);

    /// <summary>
    /// Rebuilds the source text of a node: the opening literal, each child's literal recursively,
    /// then the closing literal if there is one. A free-end node has no closing tag.
    /// </summary>
    public static string GetLiteral(this TagTreeNode node)
    {
        StringBuilder stringBuilder = new();
        stringBuilder.Append(node.OpeningTag.Literal);

        foreach (ITagTreeItem item in node.Items)
        {
            stringBuilder.Append(item.GetLiteral());
        }

        if (node.ClosingTag is not null)
            stringBuilder.Append(node.ClosingTag.Literal);

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Gives only the children's source text, leaving out the node's own opening and closing
    /// literals.
    /// </summary>
    public static string GetInnerTreeLiteral(this TagTreeNode node)
        => node.Items.AggregateToString(x => x.GetLiteral());


    /// <summary>
    /// Other tree item kinds throw.
    /// </summary>
    public static string GetLiteral(this ITagTreeItem item) =>
        item switch
        {
            PlainTagTreeItem plainTagTreeItem => plainTagTreeItem.Tag.Literal,
            TagTreeNode node => node.GetLiteral(),
            _ => throw new ArgumentOutOfRangeException(nameof(item)),
        };

    public static PlainTextItem ToPlainTextMarkupItem(this string @string) =>
        new(@string);

    public static Markup ToPlainTextMarkup(this string @string) =>
        new(@string.ToPlainTextMarkupItem().ToSingleIEnumerable().Cast<IMarkupItem>().ToImmutableList());

    /// <summary>
    /// Produces plain text only: links render their title and styled items render their content, so
    /// formatting and URLs are dropped. Types not listed go to Render.
    /// </summary>
    public static string RenderToText(this IMarkupItem item) =>
        item switch
        {
            PlainTextItem plainTextItem => plainTextItem.Value,
            EmptyMarkupItem _ => string.Empty,
            ListItem list => list.RenderToString(),
            LinkItem link => link.Title.RenderToText(),
            BoldItem bold => bold.Content.RenderToText(),
            ItalicItem italic => italic.Content.RenderToText(),
            LeadItem lead => lead.Content.RenderToText(),
            _ => Render(item)
        };

    /// <summary>
    /// Fallback output for item types with no text form, for example an AttentionBlockItem becomes
    /// "[AttentionBlock, Type=Tip]content[/AttentionBlock]". Markup-typed properties are left out of the header, and
    /// the first of them, if any, is rendered as the body; with none the output ends with "/]".
    /// </summary>
    private static string Render(IMarkupItem item)
    {
        string type = item.GetType().Name
            .Remove("Item")
            .Remove("Markup");

        string first = "[" + type;

        PropertyInfo[] properties = item.GetType().GetProperties();

        foreach (PropertyInfo property in properties.Where(x => x.PropertyType != typeof(Markup)))
        {
            // Each value goes through string interpolation, so it uses ToString, and a null value
            // adds nothing after the equals sign.
            first += $", {property.Name}={property.GetValue(item)}";
        }

        if (properties.TryGet(x => x.PropertyType == typeof(Markup), out PropertyInfo? contentProperty))
        {
            string content = contentProperty.GetValue(item).VerifyType<Markup>().RenderToText();
            return $"{first}]{content}[/{type}]";
        }

        return first + "/]";
    }

    /// <summary>
    /// Produces a header with the entry count and style, then each entry on its own "\n"-prefixed
    /// line, then a closing marker. For example, two entries A and B give "[List items=2,
    /// style=S]\nA\nB\n[/list]".
    /// </summary>
    public static string RenderToString(this ListItem list)
    {
        StringBuilder stringBuilder = new();

        stringBuilder.Append($"[List items={list.Items.Count}, style={list.Style}]");

        foreach (Markup item in list.Items)
        {
            stringBuilder.Append("\n" + item.RenderToText());
        }

        stringBuilder.Append("\n[/list]");

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Compares against the shared Instance through Equals.
    /// </summary>
    public static bool IsEmptyMarkupItem(this IMarkupItem item)
        => item.Equals(EmptyMarkupItem.Instance);

    public static bool IsEmptyOrWhitespace(this PlainTextItem item)
        => string.IsNullOrWhiteSpace(item.Value);

    public static bool IsEndOfFileItem(this ITagTreeItem item)
        => item is PlainTagTreeItem p && p.Type == TagType.EndOfFile;

    /// <summary>
    /// Flattens a subtree back into tags in source order: the opening tag, then nested tags
    /// depth-first, then the closing tag if present.
    /// </summary>
    public static IEnumerable<ITag> GetTags(this ITagTreeItem item)
    {
        if (item is PlainTagTreeItem plain)
        {
            yield return plain.Tag;
        }
        else if (item is TagTreeNode tag)
        {
            yield return tag.OpeningTag;

            foreach (ITag nested in tag.Items.SelectMany(x => x.GetTags()))
            {
                yield return nested;
            }

            if (tag.ClosingTag != null)
            {
                yield return tag.ClosingTag;
            }
        }
    }


    /// <summary>
    /// Joins the two contents with a LineBreakItem between them; the immutable lists return new
    /// instances, so neither input quote changes.
    /// </summary>
    public static QuoteItem AppendQuote(this QuoteItem quote, QuoteItem other) =>
        new(quote.Content.Items.Add(new LineBreakItem()).AddRange(other.Content.Items).ToMarkup());

    public static Markup ToMarkup(this ImmutableList<IMarkupItem> items)
        => new(items);

    public static TagTree GetTagTree(this List<ITag> tags)
        => new(tags.GetTagTreeItems());

    /// <summary>
    /// Builds one tree level. A free-end tag owns the tags up to its ending tag and has no closing
    /// tag. An opening tag owns the tags up to its matching closing tag, and each owned list is
    /// nested recursively through GetTagTree. Everything else becomes a leaf.
    /// </summary>
    private static List<ITagTreeItem> GetTagTreeItems(this List<ITag> tags)
    {
        TagReader reader = tags.GetTagReader();
        List<ITagTreeItem> items = new();

        while (reader.HasNext)
        {
            ITag current = reader.ReadOne();

            if (current.IsFreeEndTag())
            {
                List<ITag> tagItems = reader.ReadUntilEndingTag(current);
                items.Add(new TagTreeNode(current, null, tagItems.GetTagTree()));
            }
            else if (current.IsOpeningTag())
            {
                List<ITag> tagItems = reader.ReadUntilClosingTag(current, out ITag? closingTag);
                items.Add(new TagTreeNode(current, closingTag, tagItems.GetTagTree()));
                // After the enclosed tags are read, the reader advances one more tag, the position
                // of the closing tag stored in the node; free-end nodes take no such step.
                reader.SkipOne();
            }
            else
                items.Add(new PlainTagTreeItem(current));
        }

        return items;
    }

    public static bool IsLineBreak(this IMarkupItem item)
        => item is LineBreakItem;

    /// <summary>
    /// Removes every top-level HeaderOneItem but not those nested inside other items.
    /// </summary>
    public static Markup RemoveHeaderOne(this Markup markup)
        => new(markup.Items.Where(item => item is not HeaderOneItem).ToImmutableList());

    //Removes the head LeadItem which is inside a Markup.
    public static Markup RemoveHeadLead(this Markup markup) =>
        markup.Items.Count > 0 && markup.Items[0] is LeadItem
            ? new Markup(markup.Items.RemoveAt(0))
            : markup.Items.Count > 1 && markup.Items[1] is LeadItem
                ? new Markup(markup.Items.RemoveAt(1))
                : markup;

    /// <summary>
    /// Looks only at the first two items, the same positions RemoveHeadLead checks; result is null
    /// when false is returned.
    /// </summary>
    public static bool TryGetHeadLeadMarkup(this Markup markup, out Markup result)
    {
        if (markup.Items.Take(2).TryGet(item => item is LeadItem, out var leadItem))
        {
            result = leadItem.VerifyType<LeadItem>().Content;
            return true;
        }
        result = null;
        return false;
    }


    /// <summary>
    /// Collects consecutive SnippetItems from startingIndex and stops at the first other block. It
    /// returns false if none are found, including when startingIndex is at or past the end.
    /// </summary>
    public static bool TryGetSnippetsStack(this IList<IBlock> blocks, int startingIndex, out IList<SnippetItem> result)
    {
        int i = startingIndex;

        result = new List<SnippetItem>();

        while (i < blocks.Count)
        {
            if (blocks[i] is not SnippetItem snippet)
            {
                break;
            }
            else
            {
                result.Add(snippet);
                i++;
            }
        }

        return result.Count > 0;
    }

    /// <summary>
    /// Builds an anchor id. For example, "Setup &amp; Use" becomes "setup  use" once the ampersand
    /// is removed, then "setup use" after the double-space replace, then "setup-use".
    /// </summary>
    public static string GetHeaderId(this string header)
        => header
            .ToLower()
            .Trim()
            .Replace(":", "-")
            .Replace("/", "-")
            .Replace("‘", "")
            .Replace("’", "")
            .Replace("'", "")
            .Replace("?", "")
            .Replace("&", "")
            .Replace(".", "")
            .Replace("  "," ")
            .Replace(" ","-");

    /// <summary>
    /// Finds the first HeaderOneItem among top-level items, wherever it is placed.
    /// </summary>
    public static bool TryGetHeaderOne(this Markup markup, out HeaderOneItem result)
        => markup.Items.OfType<HeaderOneItem>().TryGetFirst(out result);

    /// <summary>
    /// Searches the first five items, a wider window than the two that TryGetHeadLeadMarkup and
    /// RemoveHeadLead check.
    /// </summary>
    public static bool TryGetLeadItem(this Markup markup, out LeadItem result)
        => markup.Items.Take(5).OfType<LeadItem>().TryGetFirst(out result);    

    /// <summary>
    /// Splits the markup with GetBlocks and returns the first Paragraph, skipping any leading
    /// blocks.
    /// </summary>
    public static bool TryGetFirstParagraph(this Markup markup, out Paragraph result)
        => markup.GetBlocks().OfType<Paragraph>().TryGetFirst(out result);
}
