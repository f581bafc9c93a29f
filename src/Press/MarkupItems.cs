using System.Collections.Generic;

namespace calsalia.com.client.Press;

/// <summary>
/// Anything that can sit in Markup.Items.
/// </summary>
public interface IMarkupItem
{
}

/// <summary>
/// A top-level unit of rendering: GetBlocks never merges an IBlock into a paragraph.
/// </summary>
public interface IBlock
{
}

/// <summary>
/// Records with no members: every instance equals every other of the same type.
/// </summary>
public record LineBreakItem: IMarkupItem;

public record EmptyMarkupItem: IMarkupItem
{
    public static readonly EmptyMarkupItem Instance = new();
}

/// <summary>
/// Raw HTML, rendered unescaped.
/// </summary>
public record HtmlItem(string Html): IMarkupItem, IBlock;

public record ImageItem(string Alt, string Source): IMarkupItem, IBlock;

public record LinkItem(string Url, Markup Title): IMarkupItem;

public record QuoteItem(Markup Content): IMarkupItem, IBlock;

public record AttentionBlockItem(AttentionBlockType Type, Markup Content): IMarkupItem, IBlock;

/// <summary>
/// Items compares by reference, so two lists are equal only when they share one List instance.
/// </summary>
public record ListItem(MarkupListStyle Style, List<Markup> Items): IMarkupItem, IBlock;

/// <summary>
/// Source is a bare video id or a YouTube URL, as written between ":::youtube" and ":::".
/// </summary>
public record YouTubeItem(string Source): IMarkupItem, IBlock;

public record SnippetItem(Markup Content): IMarkupItem, IBlock;

public record SpoilItem(Markup Content): IMarkupItem, IBlock;
