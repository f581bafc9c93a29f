/*
 * String helpers: case-insensitive comparison, white-space cleanup, splitting PascalCase into
 * words, quoting as a GraphQL string literal, taking the text between braces, argument checks and
 * searching for words.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace calsalia.com.client;

public static class Strings
{
    public static bool IsNullOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);

    public static bool IsNotNullOrWhiteSpace(this string value) => !string.IsNullOrWhiteSpace(value);

    public static bool EqualCaseInsensitive(this string value, string other) =>
        string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Collapses every run of white space into one space; the ends are kept.
    /// </summary>
    public static string RemoveExcessiveWhiteSpace(string value) => Regex.Replace(value, @"\s{2,}", " ");

    /// <summary>
    /// Inserts a space before each capital that follows a lowercase letter or digit, so
    /// "PromoCodeStatus" becomes "Promo Code Status". "URLPath" stays unchanged, because each of
    /// its capitals follows another capital.
    /// </summary>
    public static string PascalCaseToWords(string value) => Regex.Replace(value, "(?<=[a-z0-9])([A-Z])", " $1");

    /// <summary>
    /// A GraphQL string literal of the value.
    /// </summary>
    public static string Quoted(this string value)
    {
        var builder = new StringBuilder("\"");

        foreach (char c in value)
        {
            // Only these five characters are escaped; every other character, including other
            // control characters, is copied as it is.
            builder.Append(c switch
            {
                '"' => "\\\"",
                '\\' => "\\\\",
                '\n' => "\\n",
                '\r' => "\\r",
                '\t' => "\\t",
                _ => c.ToString()
            });
        }

        return builder.Append('"').ToString();
    }

    public static string GetSubstringInsideBraces(this string value)
    {
        // Takes the first '{' and the last '}', so nested braces survive: "a { b { c } }" gives "b
        // { c }". Without a '}', the length is negative and Substring throws
        // ArgumentOutOfRangeException.
        int start = value.IndexOf('{');
        int end = value.LastIndexOf('}');

        return value.Substring(start + 1, end - start - 1).Trim();
    }

    /// <summary>
    /// Returns the value itself, so it can be checked and assigned in one expression.
    /// </summary>
    public static string VerifyArgumentNotNullOrWhiteSpace(this string value, string argumentName) =>
        string.IsNullOrWhiteSpace(value) ? throw new ArgumentException("Value is null or white space", argumentName) : value;

    public static string Remove(this string value, string part) => value.Replace(part, string.Empty);

    /// <summary>
    /// The index just after the first occurrence of the words, or -1.
    /// </summary>
    public static int GetIndexOfWordsEnd(this string value, string words)
    {
        // The search is ordinal, so case and culture matter. "World" in "Hello World" is found at
        // 6, giving 6 + 5 = 11.
        int index = value.IndexOf(words, StringComparison.Ordinal);

        return index < 0 ? -1 : index + words.Length;
    }
}
