/*
 * Records for a markup tree. Formatting items wrap a nested Markup, so styles can nest inside each
 * other, and PlainTextItem holds the raw text at the leaves. Paragraph is a block holding a flat
 * item list.
 */
using System.Collections.Immutable;

namespace calsalia.com.client.Press;

public record Paragraph(ImmutableList<IMarkupItem> Items): IBlock;
public record PlainTextItem(string Value): IMarkupItem;

public record BoldItem(Markup Content): IMarkupItem;
public record ItalicItem(Markup Content): IMarkupItem;
public record BoldItalicItem(Markup Content): IMarkupItem;
public record UnderlinedItem(Markup Content): IMarkupItem;
public record StrikeThroughItem(Markup Content): IMarkupItem;

/// <summary>
/// Headers and LeadItem implement both IMarkupItem and IBlock, so they can sit inside markup or
/// stand as blocks.
/// </summary>
public record HeaderOneItem(Markup Title): IMarkupItem, IBlock;
public record HeaderTwoItem(Markup Title): IMarkupItem, IBlock;
public record HeaderThreeItem(Markup Title): IMarkupItem, IBlock;

public record LeadItem(Markup Content): IMarkupItem, IBlock;

public record ColorItem(string Color, Markup Content): IMarkupItem;

public record CodeItem(Markup Content): IMarkupItem;
