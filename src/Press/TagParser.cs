/*
 * Breaks a markup string into a flat sequence of ITag values through a single forward-moving
 * cursor, Position, over String. ReadTags drives the loop. At each step it tries an HTML block,
 * then a structural or literal tag through TryReadTag, and otherwise collects one character as
 * plain text. Case-insensitive matching reads LowerString, while returned literals are copied from
 * String. For that reason, both strings must line up index by index. Look-ahead helpers such as
 * IsNewLine, TryReadUserMention and TryReadListItemNumber probe on a Clone, then copy its Position
 * back only on success.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace calsalia.com.client.Press;

public class TagParser
{
	public const char Cr = '\r';
	public const char Lf = '\n';
	public const string NewLine = "\r\n";

	/// <summary>
	/// Longest literals come first, so a literal that begins with a shorter one is matched whole
	/// rather than stopping at the shorter prefix. The keys are lowercased because
	/// NextCaseInsensitive compares them against LowerString.
	/// </summary>
	public static readonly List<ValueTuple<string, Func<string, ITag>>> LiteralTags =
		MarkupHelper.GetAllLiteralTags()
		            .OrderByDescending(x => x.Item1.Length)
		            .Select(x => (x.Item1.ToLower(), x.Item2))
		            .ToList();

	public string String       { get; }
	public string LowerString  { get; }
	public int    Position     { get; private set; }
	public int    Length       => String.Length;
	public char   NextChar     => String[Position];
	public int    CharactersLeft => Length - Position;
	public bool   HasNext        => Position < String.Length;
	public bool   HasCurrent     => String.Length > Position;
	public char   PreviousChar   => String[Position - 1];
	public bool   HasPrevious    => Position > 0;

	/// <summary>
	/// Builds the lowercase copy once, so matching never has to lowercase text again.
	/// </summary>
	public TagParser(string @string)
	{
		String      = @string;
		LowerString = @string.ToLower();
	}

	public TagParser(string @string, string lowerString)
	{
		String      = @string;
		LowerString = lowerString;
	}

	/// <summary>
	/// Plain text is buffered and flushed before each tag, so output order follows the source. For
	/// example, "hi\nthere" yields PlainText "hi", LineBreak, PlainText "there", EndOfFile.
	/// </summary>
	public IEnumerable<ITag> ReadTags()
	{
		var plainText = new StringBuilder();

		while (HasNext)
		{
			var initialPosition = Position;

			// An HTML block is yielded as OpenHtml, its raw inner text, CloseHtml, so markup
			// inside it is never split into tags. Text read before it comes first.
			if (TryReadHtml(out var html))
			{
				if (plainText.Length > 0)
				{
					yield return new PlainTextTag(plainText.ToString());
					plainText = new StringBuilder();
				}

				yield return MarkupHelper.ToStaticTag(TagType.OpenHtml, string.Empty);
				yield return new PlainTextTag(html);
				yield return MarkupHelper.ToStaticTag(TagType.CloseHtml, string.Empty);
				// At the end of the text the loop stops here, so EndOfFile is yielded once below.
				continue;
			}

			if (TryReadTag(out var tag))
			{
				// Every iteration must consume input; a tag that matched without moving would make
				// this loop spin forever.
				if (Position == initialPosition)
					throw new InvalidOperationException($"Position can't be the same after a tag was read. tag = {tag}");
				if (plainText.Length > 0)
				{
					yield return new PlainTextTag(plainText.ToString());
					plainText = new StringBuilder();
				}

				yield return tag;
			}
			else
			{
				// No tag starts here, so exactly one character becomes plain text and the cursor
				// advances.
				plainText.Append(NextChar);
				SkipOne();
			}
		}

		if (plainText.Length > 0)
			yield return new PlainTextTag(plainText.ToString());

		yield return MarkupHelper.ToStaticTag(TagType.EndOfFile, string.Empty);
	}

	public bool TryReadHtml(out string result)
	{
		var position = Position;

		// Both delimiters must be present: the opening literal is consumed, then the inner text up
		// to the closing literal is taken and the cursor moves past it. If either is missing, the
		// cursor returns to where it started.
		if (TryReadNext(MarkupHelper.GetLiteral(TagType.OpenHtml))
		 && TryReadAfter(MarkupHelper.GetLiteral(TagType.CloseHtml), out var html))
		{
			result = html;
			return true;
		}

		MoveTo(position);
		result = null;
		return false;
	}

	/// <summary>
	/// Checks run in a fixed order. Line-start markers (bullet, headers, lead, quote) only count
	/// when IsNewLine holds. Line breaks are checked next, and the longest-first literal table
	/// comes last.
	/// </summary>
	public bool TryReadTag([NotNullWhen(true)] out ITag result)
	{
		if (HasNext == false)
		{
			if (Position > Length)
			{
				result = null;
				return false;
			}

			// Moving past Length makes a repeat call at the end return false, so EndOfFile is
			// produced only once.
			Position++;
			result = MarkupHelper.ToStaticTag(TagType.EndOfFile, string.Empty);
			return true;
		}

		// A failed TryReadNext leaves Position unchanged, so each later check starts from the same
		// spot.
		if (IsNewLine() && TryReadNext("* "))
		{
			result = MarkupHelper.ToStaticTag(TagType.ListItemBullet, "* ");
			return true;
		}

		if (IsNewLine() && TryReadNext("# "))
		{
			result = MarkupHelper.ToStaticTag(TagType.HeaderOne, "# ");
			return true;
		}

		if (IsNewLine() && TryReadNext("## "))
		{
			result = MarkupHelper.ToStaticTag(TagType.HeaderTwo, "## ");
			return true;
		}

		if (IsNewLine() && TryReadNext("### "))
		{
			result = MarkupHelper.ToStaticTag(TagType.HeaderThree, "### ");
			return true;
		}

		if (IsNewLine() && TryReadNext("#### "))
		{
			result = MarkupHelper.ToStaticTag(TagType.Lead, "#### ");
			return true;
		}

		if (IsNewLine() && TryReadNext("> "))
		{
			result = MarkupHelper.ToStaticTag(TagType.BlockQuote, "> ");
			return true;
		}

		// A CR LF pair is not matched by "\n" because it starts with '\r', so it falls through to
		// the NewLine check.
		if (TryReadNext("\n"))
		{
			result = MarkupHelper.ToStaticTag(TagType.LineBreak, "\n");
			return true;
		}

		if (TryReadNext(NewLine))
		{
			result = MarkupHelper.ToStaticTag(TagType.LineBreak, NewLine);
			return true;
		}

		if (TryReadLiteralTag(out result))
			return true;

		return false;
	}

	public bool TryReadUserMention(out string literal)
	{
		literal = string.Empty;
		if (NextChar != '@')
			return false;

		var clone = Clone().SkipOne();
		if (clone.TryReadWord(out var result))
		{
			MoveTo(clone.Position);
			literal = '@' + result;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only at a line start and only for digits followed by ". ". For example, "\n12. x" yields
	/// "12. ", and Position ends on the 'x'.
	/// </summary>
	public bool TryReadListItemNumber(out string literal)
	{
		literal = string.Empty;
		if (IsNewLine() == false)
			return false;

		if (FluentParserHelperInternal.IsDigit(NextChar) == false)
			return false;

		var clone = Clone();
		if (clone.TryReadInt(out var result) && clone.Next(". "))
		{
			MoveTo(clone.Position + ". ".Length);
			literal = $"{result}. ";
			return true;
		}

		return false;
	}

	public bool TryReadNext(char @char)
	{
		if (NextChar == @char)
		{
			SkipOne();
			return true;
		}

		return false;
	}

	public bool TryReadNext(string @string)
	{
		if (Next(@string))
		{
			Skip(@string.Length);
			return true;
		}

		return false;
	}

	public bool TryReadNextCaseInsensitive(string @string, out string literal)
	{
		if (NextCaseInsensitive(@string, out literal))
		{
			Skip(@string.Length);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only peeks: Position is not moved.
	/// </summary>
	public bool TryReadEndOfLineToken()
	{
		if (Next('\n') || Next('\r'))
			return true;

		return false;
	}

	public bool TryReadLineBreakToken()
	{
		if (Next('\n'))
		{
			SkipOne();
			return true;
		}

		if (Next(NewLine))
		{
			Skip(NewLine.Length);
			return true;
		}

		return false;
	}

	public bool TryReadLiteralTag(out ITag result)
	{
		foreach (var literalTag in LiteralTags)
		{
			var literal = literalTag.Item1;
			var func    = literalTag.Item2;

			// typedLiteral keeps the original casing from String, so the tag's literal can be
			// written back as typed.
			if (NextCaseInsensitive(literal, out var typedLiteral))
			{
				Skip(literal.Length);
				result = func(typedLiteral);
				return true;
			}
		}

		result = null;
		return false;
	}

	/// <summary>
	/// True at the start of the text, right after '\n', or after a run of spaces that reaches back
	/// to the start or to a '\n'. For example, in "\n  * ", the cursor at '*' counts as a line
	/// start.
	/// </summary>
	public bool IsNewLine()
	{
		if (HasPrevious == false)
			return true;

		if (PreviousChar == '\n')
			return true;

		if (PreviousChar == ' ')
		{
			var tagParser = Clone();
			while (tagParser.PreviousChar == ' ')
			{
				tagParser.RollbackOne();
				if (tagParser.HasPrevious == false)
					return true;
				if (tagParser.PreviousChar == '\n')
					return true;
			}
		}

		return false;
	}

	public TagParser MoveTo(int position)
	{
		Position = position;
		return this;
	}

	public TagParser SkipOne()
	{
		Position++;
		return this;
	}

	public TagParser Skip(int count)
	{
		Position += count;
		return this;
	}

	public TagParser RollbackOne()
	{
		return Skip(-1);
	}

	public bool Next(char @char)
	{
		return NextChar == @char;
	}

	public bool NextCaseInsensitive(string @string, out string literal)
	{
		literal = string.Empty;

		if (@string.Length > CharactersLeft)
			return false;

		if (LowerString[Position] != @string[0])
			return false;

		var result = new StringBuilder(String[Position].ToString());
		for (var x = 1; x < @string.Length; x++)
		{
			if (@string[x] != LowerString[Position + x])
				return false;
			result.Append(String[Position + x]);
		}

		literal = result.ToString();

		return true;
	}

	/// <summary>
	/// Result is the text before the delimiter, and the cursor ends just after the delimiter.
	/// </summary>
	public bool TryReadAfter(string @string, out string result)
	{
		if (TryReadUntil(@string, out result))
		{
			Skip(@string.Length);
			return true;
		}

		result = null;
		return false;
	}

	public bool Next(string @string)
	{
		if (@string.Length > CharactersLeft)
			return false;

		if (String[Position] != @string[0])
			return false;

		for (var x = 1; x < @string.Length; x++)
		{
			if (@string[x] != String[Position + x])
				return false;
		}

		return true;
	}

	public bool TryReadWord(out string word)
	{
		if (FluentParserHelperInternal.IsWordCharacter(NextChar))
		{
			word = ReadWord();
			return true;
		}

		word = null;
		return false;
	}

	public bool TryReadInt(out int result)
	{
		if (FluentParserHelperInternal.IsDigit(NextChar))
		{
			result = ReadInt();
			return true;
		}

		result = 0;
		return false;
	}

	public string ReadWord()
	{
		var word = string.Empty;
		while (HasCurrent && FluentParserHelperInternal.IsWordCharacter(NextChar))
		{
			word += NextChar.ToString();
			SkipOne();
		}

		return word;
	}

	public int ReadInt()
	{
		var result = 0;
		while (HasCurrent && FluentParserHelperInternal.IsDigit(NextChar))
		{
			result =  result * 10 + FluentParserHelperInternal.ToDigit(NextChar);
			SkipOne();
		}

		return result;
	}

	public string ReadUntil(char @char)
	{
		if (HasNext == false)
			return string.Empty;

		if (NextChar == @char)
			return string.Empty;

		for (var x = Position; x < Length; x++)
		{
			if (String[x] == @char)
			{
				var word = String.Substring(Position, x - Position);
				Position = x;
				return word;
			}
		}

		return ReadToEnd();
	}

	/// <summary>
	/// Ordinal search from Position. On success, Position lands on the first character of the
	/// delimiter.
	/// </summary>
	public bool TryReadUntil(string @string, out string result)
	{
		var next     = String.IndexOf(@string, Position, StringComparison.Ordinal);

		if (next == -1)
		{
			result = null;
			return false;
		}

		result   = String.Substring(Position, next - Position);
		Position = next;
		return true;
	}

	/// <summary>
	/// Returns the remaining text; Position is not advanced.
	/// </summary>
	public string ReadToEnd()
	{
		return String.Substring(Position);
	}

	/// <summary>
	/// The clone shares both strings and starts at the same Position, so probing it leaves this
	/// parser untouched.
	/// </summary>
	public TagParser Clone()
	{
		return new TagParser(String, LowerString).Skip(Position);
	}

	/// <summary>
	/// Shows up to 40 characters starting 20 before the cursor, with '*' before the current
	/// character. At Position 5, the window is indexes 0 to 39.
	/// </summary>
	public override string ToString()
	{
		var min    = Math.Max(Position - 20, 0);
		var max    = Math.Min(Length, min + 40);
		var result = new StringBuilder();

		for (var x = min; x < max; x++)
		{
			if (x == Position)
				result.Append("*");
			result.Append(String[x]);
		}

		return result.ToString();
	}
}
