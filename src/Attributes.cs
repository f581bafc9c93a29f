/*
 * Reads custom attributes by reflection. For an enum value it uses the field named by the value's
 * ToString(); for an object it uses its runtime type. The Try methods return false and set null
 * when the attribute is absent, while GetEnumAttribute throws. The three attribute classes each
 * hold one string.
 */
using System.Reflection;

namespace calsalia.com.client;

/// <summary>
/// Reads attributes put on enum values and on classes.
/// </summary>
public static class Attributes
{
    public static bool TryGetEnumAttribute<TAttribute>(this Enum value, out TAttribute attribute) where TAttribute : Attribute
    {
        // A value that names no single field, such as a combination of flags, finds no field, so
        // the result is null and false.
        attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<TAttribute>();

        return attribute is not null;
    }

    public static bool EnumHasAttribute<TAttribute>(this Enum value) where TAttribute : Attribute =>
        value.TryGetEnumAttribute<TAttribute>(out _);

    public static TAttribute GetEnumAttribute<TAttribute>(this Enum value) where TAttribute : Attribute =>
        value.TryGetEnumAttribute(out TAttribute attribute)
            ? attribute
            : throw new InvalidOperationException($"{value} has no {typeof(TAttribute).Name}");

    public static bool TryGetAttribute<TAttribute>(this object value, out TAttribute attribute) where TAttribute : Attribute
    {
        // Looks at the runtime type of value, not the declared type of the variable.
        attribute = value.GetType().GetCustomAttribute<TAttribute>();

        return attribute is not null;
    }
}

public class NameAttribute : Attribute
{
    public NameAttribute(string value) => Value = value;

    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Field)]
public class AbbreviationAttribute : Attribute
{
    public AbbreviationAttribute(string value) => Value = value;

    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Field)]
public class HtmlAttribute : Attribute
{
    public HtmlAttribute(string value) => Value = value;

    public string Value { get; }
}
