/*
 * Reads a tag tree depth-first and turns it into markup items. TagTreePosition is an immutable
 * cursor: a list of items, the index of the next one, and NextOutsidePosition, the place to resume
 * once that list is finished. The helper methods build new positions instead of changing one.
 * TagTreeReader keeps the current position and tries each markup form in turn. It probes on Clones
 * and commits a position only when a full form matched. Anything it cannot parse is written back
 * as plain text from the tags' literals.
 */
namespace calsalia.com.client.Press;

public class TagTreePosition
{
	/// <summary>
	/// Sentinel for a finished walk: IsTreeEnd is true only for an empty list with no outside
	/// position.
	/// </summary>
	public static TagTreePosition TreeEnd = new TagTreePosition(0, new List<ITagTreeItem>(0), null!);

	public int                  NextItemIndex { get; }
	public List<ITagTreeItem>   Items         { get; }
	public TagTreePosition?     NextOutsidePosition { get; }

	public bool HasNextSibling => Items.Count > NextItemIndex + 1;

	public ITagTreeItem NextItem       => Items[NextItemIndex];
	public bool         HasNext        => this.CanMoveNext();

	public TagTreePosition(int nextItemIndex, List<ITagTreeItem> items, TagTreePosition nextOutsidePosition)
	{
		NextItemIndex   = nextItemIndex;
		Items           = items;
		NextOutsidePosition = nextOutsidePosition;
	}

	public override string ToString()
	{
		return this.IsTreeEnd() == false
			? $"Position: Item #{NextItemIndex + 1} of {Items.Count} items"
			: "TreeEnd";
	}
}

public static class TagTreeReaderHelper
{
	/// <summary>
	/// Moving stops at TreeEnd or when the last item of the current list is the end-of-file item.
	/// Otherwise, a following sibling or an outer list may still be reached.
	/// </summary>
	public static bool CanMoveNext(this TagTreePosition position)
	{
		if (position.HasNextSibling)
			return true;

		if (position.IsTreeEnd() || position.NextItem.IsEndOfFileItem())
			return false;

		return true;
	}

	/// <summary>
	/// Depth-first step. A non-empty node is entered, and its continuation is the node's next
	/// sibling or, failing that, the parent's continuation. For example, with items [A, Node(B, C),
	/// D], the walk goes A, Node, B, C, D, since C's continuation points at D.
	/// </summary>
	public static TagTreePosition MoveNext(this TagTreePosition position)
	{
		if (position.NextItem is TagTreeNode { IsEmpty: false } node)
		{
			return new TagTreePosition(
				0, node.Items,
				position.HasNextSibling ? position.MoveNextSibling() : position.NextOutsidePosition);
		}

		if (position.HasNextSibling)
			return position.MoveNextSibling();

		return position.NextOutsidePosition ?? TagTreePosition.TreeEnd;
	}

	/// <summary>
	/// Steps past the current item without entering it, even when it is a node.
	/// </summary>
	public static TagTreePosition SkipNode(this TagTreePosition position)
	{
		return position.HasNextSibling ? position.MoveNextSibling() : position.NextOutsidePosition ?? TagTreePosition.TreeEnd;
	}

	public static TagTreePosition MoveNextSibling(this TagTreePosition position)
	{
		if (position.HasNextSibling == false)
			throw new InvalidOperationException(
				"Can't move to the next sibling because there is not next sibling within the tree");

		var parentPosition = position.NextOutsidePosition;
		// A sibling keeps the same continuation as the item it follows.
		return new TagTreePosition(position.NextItemIndex + 1, position.Items, parentPosition);
	}

	public static bool IsTreeEnd(this TagTreePosition position)
	{
		return position.Items.Count == 0 && position.NextOutsidePosition == null;
	}
}

public class TagTreeReader
{
	public TagTree         Tree     { get; }
	public TagTreePosition Position { get; set; }

	public TagTreeReader(TagTree tree)
	{
		Tree = tree;
		// The root position has no outer continuation, so an empty tree starts at TreeEnd.
		Position = new TagTreePosition(
			0, tree.Items, null!);
	}

	public ITagTreeItem NextItem =>
		Position.NextItem;

	public bool HasNext => Position.HasNext;

	public TagTreeReader SkipOne()
	{
		Position = Position.MoveNext();
		return this;
	}

	public List<IMarkupItem> ReadMarkupItems()
	{
		var result = new List<IMarkupItem>();

		while (true)
		{
			var position = Position;

			if (TryReadMarkupItem(out var markupItem))
			{
				// TagTreePosition does not override Equals, so this is a reference check; every
				// successful move creates a new position object.
				if (position.Equals(Position))
				{
					throw new InvalidOperationException(
						$"Position must change if an item was read but wasn't. Item: {markupItem}");
				}

				if (markupItem.IsEmptyMarkupItem() == false)
					result.Add(markupItem);
			}
			else
			{
				if (HasNext == false)
					break;

				// Fallback for a node that matched no markup form. Its opening literal becomes
				// plain text, and its inner tree is parsed on its own. Its closing literal is
				// added when it is a StaticTag, and then the whole node is skipped.
				if (NextItem is not TagTreeNode node)
					break;

				//if it failed to read the nodes markup, try to read the node as a tree as a fallback
				if (node.OpeningTag is not StaticTag openingTag)
					break;

				// Add plain text
				result.Add(openingTag.Literal.ToPlainTextMarkupItem());

				// Read tree
				result.AddRange(new TagTreeReader(node.Tree).ReadMarkupItems());

				// Add plain text
				if (node.ClosingTag is StaticTag)
					result.Add(node.ClosingTag.Literal.ToPlainTextMarkupItem());

				//move to the next item
				Position = Position.SkipNode();
			}
		}

		//if a item is skipped, render it as a text
		if (HasNext && NextItem.IsEndOfFileItem() == false)
		{
			// Remaining items in the current list are flattened back to their tag literals and
			// joined into one plain-text item.
			result.Add(GetAllSiblingsTillEnd()
			          .SelectMany(x => x.GetTags())
			          .AggregateToString(tag => tag.Literal)
			          .ToPlainTextMarkupItem());
		}

		return result;
	}

	public bool TryReadMarkupItem(out IMarkupItem result)
	{
		if (HasNext == false)
		{
			result = null;
			return false;
		}

		// Order matters. HTML nodes are taken first. Images are tried before plain items, so the
		// '!' that starts "![alt](url)" is not consumed as plain text.
		if (TryReadNode(TagType.OpenHtml, out var node))
		{
			result = new HtmlItem(node.GetInnerTreeLiteral().Trim());
			return true;
		}

		if (TryReadMarkdownImage(out var imageItem))
		{
			result = imageItem;
			return true;
		}

		if (TryReadPlainTagItem(out var plainTagTreeItem))
		{
			result = plainTagTreeItem.GetMarkupItem();
			return true;
		}

		if (TryReadMarkdownLink(out var markdownLink))
		{
			result = markdownLink;
			return true;
		}

		if (TryReadNodeMarkup(TagType.Italic, out var markup))
		{
			result = new ItalicItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.Underline, out markup))
		{
			result = new UnderlinedItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.Bold, out markup))
		{
			result = new BoldItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.BoldItalic, out markup))
		{
			result = new BoldItalicItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.Code, out markup))
		{
			result = new CodeItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.HeaderOne, out markup))
		{
			result = new HeaderOneItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.HeaderTwo, out markup))
		{
			result = new HeaderTwoItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.HeaderThree, out markup))
		{
			result = new HeaderThreeItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.Lead, out markup))
		{
			result = new LeadItem(markup);
			return true;
		}

		if (TryReadNodeMarkup(TagType.BlockQuote, out markup))
		{
			result = new QuoteItem(markup);
			return true;
		}

		if (TryReadAttentionBlock(out var attentionBlockItem))
		{
			result = attentionBlockItem;
			return true;
		}

		if (TryReadMarkdownList(out var markdownList))
		{
			result = markdownList;
			return true;
		}

		if (TryReadNodeMarkup(TagType.Youtube, out var youTubeMarkup))
		{
			result = new YouTubeItem(youTubeMarkup.ToString().Trim());
			return true;
		}

		// Each attempt moves Position only when it succeeds, so a failed attempt leaves the next
		// one starting from the same item.
		if (TryReadNodeMarkup(TagType.OpenSnippet, out var snippetMarkup))
		{
			result = new SnippetItem(MarkupHelper.TrimSpaces(snippetMarkup));
			return true;
		}

		result = null;
		return false;
	}

	public bool TryReadAttentionBlock(out AttentionBlockItem result)
	{
		if (TryReadNodeMarkup(TagType.Warning, out var warning))
		{
			result = new AttentionBlockItem(AttentionBlockType.Warning, MarkupHelper.TrimSpaces(warning));
			return true;
		}

		if (TryReadNodeMarkup(TagType.Danger, out var danger))
		{
			result = new AttentionBlockItem(AttentionBlockType.Danger, MarkupHelper.TrimSpaces(danger));
			return true;
		}

		if (TryReadNodeMarkup(TagType.Tip, out var tip))
		{
			result = new AttentionBlockItem(AttentionBlockType.Tip, MarkupHelper.TrimSpaces(tip));
			return true;
		}

		result = null;
		return false;
	}

	public bool TryReadMarkdownList(out ListItem result)
	{
		result = null;

		//markdown list must start with a bullet point
		if (NextItem is not TagTreeNode { OpeningTag: StaticTag { Type: TagType.ListItemBullet } })
			return false;

		var lis = new List<Markup>();
		// Collects consecutive bullet nodes and stops at the first item that is not one; the check
		// above guarantees at least one.
		while (TryReadNodeMarkup(TagType.ListItemBullet, out var markup))
		{
			lis.Add(markup);
		}

		result = new ListItem(MarkupListStyle.Bullets, lis);
		return true;
	}

	/// <summary>
	/// Try read the next node and return its tree as a markup item.  
	/// </summary>
	public bool TryReadNodeMarkup(TagType tagType, out Markup result)
	{
		// Probes on a clone so that Position is only replaced on a match.
		var readerClone = Clone();
		if (readerClone.TryReadNode(tagType, out var node))
		{
			result   = node.Tree.GetMarkup();
			Position = readerClone.Position;
			return true;
		}

		result = null;
		return false;
	}

	public bool TryReadPlainTagItem(out PlainTagTreeItem result)
	{
		if (NextItem is PlainTagTreeItem item)
		{
			result   = item;
			Position = Position.MoveNext();
			return true;
		}

		result = null;
		return false;
	}

	/// <summary>
	/// Needs a bracket node immediately followed by a parenthesis node, as in [title](link). The
	/// title keeps its markup, while the link is the raw inner literal. A partial match leaves
	/// Position unchanged.
	/// </summary>
	public bool TryReadMarkdownLink(out LinkItem result)
	{
		result = null;

		if (IsNodeNext() == false)
			return false;

		var readerClone = Clone();
		if (readerClone.TryReadNode(TagType.OpenedBracket, out var titleNode) == false)
			return false;

		var title = titleNode.Tree.GetMarkup();
		if (readerClone.TryReadNode(TagType.OpenParenthesis, out var linkNode) == false)
			return false;

		var link = linkNode.GetInnerTreeLiteral();
		Position = readerClone.Position;

		result = new LinkItem(link, title);
		return true;
	}

	public bool TryReadMarkdownImage(out ImageItem result)
	{
		result = null;

		if (HasNext == false)
			return false;


		if (NextItem is not PlainTagTreeItem { Type: TagType.ExclamationMark })
			return false;

		// Starts on a clone past the '!'. The alt text and URL are raw inner literals, and
		// Position moves only after both nodes are found.
		var readerClone = Clone().SkipOne();
		if (readerClone.TryReadNode(TagType.OpenedBracket, out var altNode) == false)
			return false;

		var alt = altNode.GetInnerTreeLiteral();

		if (readerClone.TryReadNode(TagType.OpenParenthesis, out var urlNode) == false)
			return false;

		var url = urlNode.GetInnerTreeLiteral();

		result = new ImageItem(alt, url);
		MoveTo(readerClone.Position);
		return true;
	}

	/// <summary>
	/// Returns if the next item is a node.
	/// </summary>
	public bool IsNodeNext()
	{
		return HasNext && NextItem.IsNode();
	}

	/// <summary>
	/// Try to read if the next item is a node with the specified tag type.  
	/// </summary>
	/// <returns>if the next item is a node with the matching tag type</returns>
	public bool TryReadNode(TagType tagType, out TagTreeNode result)
	{
		result = null;

		if (HasNext == false)
			return false;

		// On a match the node is consumed as one item via ReadNode, so its children are not
		// visited separately.
		if (NextItem is TagTreeNode node && node.OpeningTag.GetTagType() == tagType)
		{
			result = ReadNode();
			return true;
		}

		return false;
	}


	/// <summary>
	/// Read all the tree items of this reader
	/// </summary>
	public IEnumerable<ITagTreeItem> ReadAllItemsTillEnd()
	{
		// Moves this reader depth-first through every remaining item, including the contents of
		// nodes.
		while (HasNext)
		{
			yield return NextItem;
			SkipOne();
		}
	}

	public IEnumerable<ITagTreeItem> GetAllSiblingsTillEnd()
	{
		// Runs on a clone, so this reader's position is unchanged.
		return Clone().ReadAllSiblingsTillEnd();
	}

	/// <summary>
	/// Walks only the current list, from the next item to its last; it does not step out into
	/// NextOutsidePosition.
	/// </summary>
	public IEnumerable<ITagTreeItem> ReadAllSiblingsTillEnd()
	{
		yield return Position.NextItem;
		while (Position.HasNextSibling)
		{
			MoveTo(Position.MoveNextSibling());
			yield return Position.NextItem;
		}
	}

	public IEnumerable<ITag> GetAllTagsTillEnd()
	{
		return GetAllItemsTillEnd().SelectMany(x => x.GetTags());
	}

	public IEnumerable<ITagTreeItem> GetAllItemsTillEnd()
	{
		// Runs on a clone, so this reader's position is unchanged.
		return Clone().ReadAllItemsTillEnd();
	}

	public TagTreeNode ReadNode()
	{
		if (NextItem is TagTreeNode node)
		{
			Position = Position.SkipNode();
			return node;
		}

		throw new InvalidOperationException("Not a node next");
	}

	public TagTreeReader MoveTo(TagTreePosition position)
	{
		Position = position;
		return this;
	}

	public TagTreeReader SkipLineBreaks()
	{
		// Skips line-break items, which includes any met inside entered nodes, since SkipOne
		// descends into nodes.
		while (HasNext && NextItem.IsLineBreak())
			SkipOne();
		return this;
	}

	/// <summary>
	/// Clone the reader with its current position state.
	/// </summary>
	public TagTreeReader Clone()
	{
		return new TagTreeReader(Tree) { Position = Position };
	}
}
