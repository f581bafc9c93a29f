/*
 * Walks a list of already-read tags with an index cursor. Some methods consume tags, and others
 * only look ahead. ReadUntilClosingTag and ReadUntilEndingTag gather the tags after the cursor up
 * to a matching tag. They leave the cursor on that tag without consuming it. The Has/TryGet
 * methods search ahead through GetAllNextTags, which never moves Position.
 */
namespace calsalia.com.client.Press;

public class TagReader
{
	public List<ITag> Tags { get; }
	public int        Position { get; private set; }

	public ITag NextTag     => Tags[Position];
	public ITag PreviousTag => Tags[Position - 1];

	public bool HasNext     => Tags.Count > Position;
	public bool HasPrevious => Position != 0;

	public TagReader(List<ITag> tags)
	{
		Tags = tags;
	}

	public ITag ReadOne()
	{
		var result = NextTag;
		Position++;
		return result;
	}

	/// <summary>
	/// Tags.Skip(Position) fixes its start when enumeration begins, so SkipOne keeps Position in
	/// step with the loop. The returned range excludes the closing tag, and an unclosed tag throws.
	/// </summary>
	public List<ITag> ReadUntilClosingTag(ITag openingTag, out ITag closingTag)
	{
		var position = Position;
		foreach (var tag in GetAllNextTags())
		{
			if (tag.Closes(openingTag))
			{
				closingTag = tag;
				return Tags.Take(Position).Skip(position).ToList();
			}

			SkipOne();
		}

		throw new InvalidOperationException($"Failed to read until closing tag of {openingTag}");
	}

	/// <summary>
	/// Same walk as ReadUntilClosingTag, but with no ending tag it returns everything left and
	/// Position ends at Tags.Count.
	/// </summary>
	public List<ITag> ReadUntilEndingTag(ITag openingTag)
	{
		var position = Position;
		foreach (var tag in GetAllNextTags())
		{
			if (openingTag.IsEndedBy(tag))
				return Tags.Take(Position).Skip(position).ToList();
			SkipOne();
		}

		return Tags.Take(Position).Skip(position).ToList();
	}

	/// <summary>
	/// Lazy: Position moves only as results are enumerated. It stops on the first matching tag
	/// without skipping it, because the SkipOne after that yield never runs.
	/// </summary>
	public IEnumerable<ITag> ReadUntil(Func<ITag, bool> predicate)
	{
		return ReadAllNextTags().TakeWhile(x => predicate(x) == false);
	}

	public IEnumerable<ITag> ReadAllNextTags()
	{
		while (HasNext)
		{
			yield return NextTag;
			SkipOne();
		}
	}

	public bool HasClosingTagNext(ITag tag)
	{
		return GetAllNextTags().Any(x => x.Closes(tag));
	}

	public bool TryGetClosingTagNext(ITag tag, out ITag result)
	{
		return GetAllNextTags().TryGet(x => x.Closes(tag), out result);
	}

	/// <summary>
	/// Searches only up to the next line break.
	/// </summary>
	public bool TryGetClosingTagUntilLineBreak(ITag tag, out ITag result)
	{
		return GetAllNextTags()
		      .TakeWhile(x => x.IsLineBreak() == false)
		      .TryGet(x => x.Closes(tag), out result);
	}

	public bool TryGetEndingTagNext(ITag tag, out ITag result)
	{
		return GetAllNextTags().TryGet(x => tag.IsEndedBy(x), out result);
	}

	public IEnumerable<ITag> GetAllNextTags()
	{
		return Tags.Skip(Position);
	}

	public TagReader MoveTo(int position)
	{
		Position = position;
		return this;
	}

	public TagReader SkipOne()
	{
		Position++;
		return this;
	}

	public TagReader Skip(int count)
	{
		Position += count;
		return this;
	}

	public bool Next(ITag token)
	{
		return NextTag.Equals(token);
	}

	public TagReader Clone()
	{
		// The clone shares the same Tags list with an independent cursor.
		return new TagReader(Tags) { Position = Position };
	}
}
