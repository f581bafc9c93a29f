/*
 * Casts a value to T, or throws InvalidOperationException naming the actual type (or null) and the
 * expected one.
 */
namespace calsalia.com.client;

public static class Verification
{
    public static T VerifyType<T>(this object value, string name = null) =>
        value is T result
            ? result
            : throw new InvalidOperationException($"{name ?? "Value"} is {value?.GetType().Name ?? "null"}, expected {typeof(T).Name}");
}
