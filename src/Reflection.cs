/*
 * Reflection helpers that read a property's name from NameAttribute, and look up properties or
 * their values by name.
 */
using System.Reflection;

namespace calsalia.com.client;

public static class Reflection
{
    public static bool TryGetPropertyNameByAttribute(PropertyInfo property, out string name)
    {
        // Returns false, with a null name, when the property has no NameAttribute.
        name = property.GetCustomAttribute<NameAttribute>()?.Value;
        return name is not null;
    }

    public static bool TryGetProperty(Type type, string name, out PropertyInfo property)
    {
        // The lookup is case-sensitive and finds public properties only, so "email" does not match
        // Email.
        property = type.GetProperty(name);
        return property is not null;
    }

    /// <summary>
    /// The value at a path of property names separated by dots.
    /// </summary>
    public static object GetPropertyValue(object value, string path) =>
        path.Split('.').Aggregate(value, (current, name) => current?.GetType().GetProperty(name)?.GetValue(current));
}
