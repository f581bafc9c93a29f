/*
 * Pairs an opening tag and an optional closing tag with a nested TagTree, passing emptiness and
 * items through to that tree.
 */
using System.Collections.Generic;

namespace calsalia.com.client.Press;

public class TagTreeNode : ITagTreeItem
{
    public TagTree Tree { get; }
    public ITag OpeningTag { get; }
    public ITag? ClosingTag { get; }

    public TagTreeNode(ITag openingTag, ITag? closingTag, TagTree tree)
    {
        OpeningTag = openingTag;
        ClosingTag = closingTag;
        Tree = tree;
    }

    public bool IsEmpty => Tree.IsEmpty;

    public List<ITagTreeItem> Items => Tree.Items;

    public override string ToString()
    {
        // Prints the inner tree between the bracketed tag literals, and a missing closing tag
        // shows as the text null.
        return $"[{OpeningTag.Literal}]{Tree}[{ClosingTag?.Literal ?? "null"}]";
    }
}
