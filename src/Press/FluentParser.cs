namespace calsalia.com.client.Press;

/// <summary>
/// Character classes shared by the parsers. Digits are ASCII only, so ToDigit is plain arithmetic.
/// </summary>
public static class FluentParserHelperInternal
{
    public static bool IsDigit(char @char) => @char is >= '0' and <= '9';

    public static bool IsWordCharacter(char @char) => char.IsLetterOrDigit(@char) || @char == '_';

    public static int ToDigit(char @char) =>
        IsDigit(@char)
            ? @char - '0'
            : throw new ArgumentOutOfRangeException(nameof(@char), @char, "Not a digit");

    public static FluentParser ToFluentParser(this string @string) => new(@string);
}

/// <summary>
/// A forward-only cursor over a string.
/// </summary>
public class FluentParser
{
    public string String { get; }
    public int Position { get; private set; }
    public bool HasNext => Position < String.Length;

    public FluentParser(string @string)
    {
        String = @string;
    }

    /// <summary>
    /// Skips any characters before the first digit and reads the digits there, so "30&amp;t=1"
    /// gives 30. Throws FormatException when no digit is left and OverflowException when the
    /// number does not fit in an int.
    /// </summary>
    public int ReadNextInt()
    {
        while (HasNext && !FluentParserHelperInternal.IsDigit(String[Position]))
            Position++;

        if (!HasNext)
            throw new FormatException($"No integer in {String.Quoted()}");

        int result = 0;
        while (HasNext && FluentParserHelperInternal.IsDigit(String[Position]))
        {
            result = checked(result * 10 + FluentParserHelperInternal.ToDigit(String[Position]));
            Position++;
        }

        return result;
    }
}
