/*
 * Wraps an immutable list of markup items and renders it to text through MarkupHelper.
 */
using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace calsalia.com.client.Press;

public class Markup
{
    public ImmutableList<IMarkupItem> Items { get; }

    /// <summary>
    /// With two public constructors, this attribute makes System.Text.Json deserialize through the
    /// list overload.
    /// </summary>
    [JsonConstructor]
    public Markup(ImmutableList<IMarkupItem> items)
    {
        Items = items;
    }

    public Markup(params IMarkupItem[] items)
        : this(items.ToImmutableList())
    {
    }

    public override string ToString()
    {
        return MarkupHelper.RenderToText(this);
    }

    /// <summary>
    /// Lazily yields only the top-level SnippetItem entries, in list order.
    /// </summary>
    public IEnumerable<SnippetItem> Snippets => Items.OfType<SnippetItem>();

    public static Markup Empty = new Markup(ImmutableList<IMarkupItem>.Empty);
}
