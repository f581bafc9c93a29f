/*
 * Enumerates markup tag kinds; attributes give each its literal text and flags for inline use,
 * opening, closing or spanning the line.
 */
namespace calsalia.com.client.Press;

public interface ITag
{
	string Literal { get; }
}

public enum TagType
{
	/// <summary>
	/// Types marked both Opening and Closing use the same literal to start and to end a span.
	/// </summary>
	[Static][Inline][Opening][Closing][Literal("*")] Italic,
	[Static][Inline][Opening][Closing][Literal("**")] Bold,
	/// <summary>
	/// The literals "*", "**" and "***" are prefixes of one another, and "*" also prefixes the
	/// line-level "* ".
	/// </summary>
	[Static][Inline][Opening][Closing][Literal("***")] BoldItalic,
	[Static][Inline][Opening][Closing][Literal("_")] Underline,
	[Static][Inline][Opening][Literal("(")] OpenParenthesis,
	[Static][Inline][Closing][Literal(")")] CloseParenthesis,
	[Static][Inline][Opening][Literal("[")] OpenedBracket,
	[Static][Inline][Closing][Literal("]")] ClosedBracket,
	[Static][Inline][Opening][Closing][Literal("`")] Code,
	[Static][Literal("!")] ExclamationMark,

	/// <summary>
	/// Each line-level literal ends with a space, so "* " differs from the inline "*" only by that
	/// space. The line-level types carry EncloseLine, marking them as spanning the rest of the line.
	/// </summary>
	[Static][Opening][EncloseLine][Literal("* ")] ListItemBullet,
	[Static][Opening][EncloseLine][Literal("# ")] HeaderOne,
	[Static][Opening][EncloseLine][Literal("## ")] HeaderTwo,
	[Static][Opening][EncloseLine][Literal("### ")] HeaderThree,
	[Static][Opening][EncloseLine][Literal("#### ")] Lead,
	[Static][Opening][EncloseLine][Literal("> ")] BlockQuote,

	[Static][Opening][FreeEnd][Literal("[*]")] BBListItem,

	/// <summary>
	/// These three types have no Literal attribute.
	/// </summary>
	[Static] PlainText,
	[Static] LineBreak,
	[Static] EndOfFile,
	[Static][Opening][Literal(":::tip")] Tip,
	[Static][Opening][Literal(":::warning")] Warning,
	[Static][Opening][Literal(":::danger")] Danger,
	/// <summary>
	/// The closing ":::" is a prefix of every other literal here that begins with ":::".
	/// </summary>
	[Static][Closing][Literal(":::")] CustomComponent,
	[Static][Opening][Literal(":::youtube")] Youtube,
	[Static][Opening][Literal("<html>")] OpenHtml,
	/// <summary>
	/// Unlike OpenHtml, this closing tag is marked Inline.
	/// </summary>
	[Static][Inline][Closing][Literal("</html>")] CloseHtml,
	[Static][Opening][Literal(":::snippet")] OpenSnippet

}

public enum MarkupListStyle
{
	Bullets,
	Hyphens
}
