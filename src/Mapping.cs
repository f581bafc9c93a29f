using System.Reflection;
using GraphQL.Client;

namespace calsalia.com.client;

public static class Mapping
{
    /// <summary>
    /// Builds a T through its widest constructor from the properties of the source that have the
    /// names of its parameters. A loaded Resolvable gives its value. A parameter with no such
    /// property throws, unless missing ones may take their default.
    /// </summary>
    public static T CopyPropertiesTo<T>(this object source, bool allowMissing = false)
    {
        var constructor = GraphQLSerializer.GetConstructor(typeof(T));
        var properties = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

        var arguments = constructor.GetParameters().Select(parameter =>
        {
            var property = properties.FirstOrDefault(p => p.Name.EqualCaseInsensitive(parameter.Name));

            if (property is null)
            {
                return allowMissing
                    ? parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null
                    : throw new InvalidOperationException($"{source.GetType().Name} has no {parameter.Name} for {typeof(T).Name}");
            }

            var value = property.GetValue(source);

            if (value is not null && !parameter.ParameterType.IsInstanceOfType(value) && property.PropertyType.IsGenericType
                && property.PropertyType.GetGenericTypeDefinition() == typeof(Resolvable<>))
            {
                value = property.PropertyType.GetProperty(nameof(Resolvable<object>.Value)).GetValue(value);
            }

            return value;
        }).ToArray();

        return (T)constructor.Invoke(arguments);
    }
}
