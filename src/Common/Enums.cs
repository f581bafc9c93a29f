/*
 * Adds case-insensitive enum parsing to strings. TryParseEnum reports success, while ParseEnum
 * throws InvalidOperationException naming the type and the quoted input.
 */
namespace calsalia.com.client.Common;

public static class Enums {
    public static bool TryParseEnum<T>(this string @string, out T result) where T : struct 
        => Enum.TryParse(@string, ignoreCase: true, out result);

    public static T ParseEnum<T>(this string @string) where T : struct {
        if(!@string.TryParseEnum(out T result))
            throw new InvalidOperationException($"Failed to parse {typeof(T)} from {@string.Quoted()}");
        return result;
    }
}
