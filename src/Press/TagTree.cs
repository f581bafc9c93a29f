using System.Collections.Generic;

namespace calsalia.com.client.Press;

/// <summary>
/// An item of a TagTree: a TagTreeNode or a PlainTagTreeItem.
/// </summary>
public interface ITagTreeItem
{
}

public class TagTree
{
    public List<ITagTreeItem> Items { get; }

    public TagTree(List<ITagTreeItem> items)
    {
        Items = items;
    }

    public bool IsEmpty => Items.Count == 0;

    public override string ToString() => string.Concat(Items);
}

/// <summary>
/// A tag that opens no node: text, a line break, end of file, or a tag left on its own.
/// </summary>
public class PlainTagTreeItem : ITagTreeItem
{
    public ITag Tag { get; }

    public PlainTagTreeItem(ITag tag)
    {
        Tag = tag;
    }

    public TagType Type => Tag.GetTagType();

    public override string ToString() => Tag.Literal;
}
