/*
 * Builds objects from JSON by recursion on the target type, checking in order for Resolvable, JSON
 * null, string, enum, DateTime, other scalars, arrays and finally objects. An object's constructor
 * arguments are found by matching parameter names to JSON properties without regard to case, and
 * an interface or abstract type first picks a concrete class from its own assembly. GetData
 * returns a query's already-built root object when it has the requested type; otherwise it reads
 * the one field of the raw data, as in a mutation reply.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace GraphQL.Client;

/// <summary>
/// Reads reply data into the app's types: a class is built through its widest constructor, whose
/// parameters take the fields of the same name; a field that was not selected gives an unresolved
/// Resolvable. An interface takes the implementation whose fields the object carries.
/// </summary>
public static class GraphQLSerializer
{
    public static T GetData<T>(this SuccessfulGraphQLResponse response) =>
        response.Data is T data
            ? data
            : (T)Deserialize(response.RawData.EnumerateObject().Single().Value, typeof(T));

    public static object Deserialize(JsonElement json, Type type)
    {
        // A field that came back, even as null, is resolved.
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Resolvable<>))
            return type.GetMethod(nameof(Resolvable<object>.Resolved)).Invoke(null, new[] { Deserialize(json, type.GetGenericArguments()[0]) });

        // A JSON null gives the default of a non-nullable value type, such as 0 or false, and null
        // for reference and nullable types.
        if (json.ValueKind == JsonValueKind.Null)
            return type.IsValueType && Nullable.GetUnderlyingType(type) is null ? Activator.CreateInstance(type) : null;

        type = Nullable.GetUnderlyingType(type) ?? type;
        // A non-string value read as a string keeps its raw JSON text, so the number 5 becomes
        // "5".
        if (type == typeof(string))
            return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
        if (type.IsEnum)
            return Enum.Parse(type, json.GetString(), ignoreCase: true);
        // Times without an offset are taken as UTC and times with one are converted to UTC, so
        // 10:00+02:00 becomes 08:00.
        if (type == typeof(DateTime))
            return DateTime.Parse(json.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        if (type.IsPrimitive || type == typeof(decimal))
            return Convert.ChangeType(json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText(), type, CultureInfo.InvariantCulture);
        if (json.ValueKind == JsonValueKind.Array)
            return DeserializeList(json, type);
        if (type.IsInterface || type.IsAbstract)
            type = GetImplementation(json, type);

        var constructor = GetConstructor(type);
        // A parameter with no matching property gets GetMissing's value, so an unselected
        // Resolvable is Unresolved, not Resolved(null).
        var arguments = constructor.GetParameters().Select(parameter =>
            TryGetField(json, parameter.Name, out var field)
                ? Deserialize(field, parameter.ParameterType)
                : GetMissing(parameter.ParameterType));

        return constructor.Invoke(arguments.ToArray());
    }

    private static object DeserializeList(JsonElement json, Type type)
    {
        var itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));

        foreach (var item in json.EnumerateArray())
            list.Add(Deserialize(item, itemType));

        // List<T> and the interfaces it implements take the list itself; any other target gets a
        // copy made by ImmutableList.CreateRange.
        if (type.IsAssignableFrom(list.GetType()))
            return list;

        return typeof(ImmutableList).GetMethods()
                                    .Single(method => method.Name == nameof(ImmutableList.CreateRange))
                                    .MakeGenericMethod(itemType)
                                    .Invoke(null, new object[] { list });
    }

    private static object GetMissing(Type type) =>
        type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Resolvable<>)
            ? type.GetProperty(nameof(Resolvable<object>.Unresolved)).GetValue(null)
            : type.IsValueType ? Activator.CreateInstance(type) : null;

    /// <summary>
    /// The widest constructor of a type: the one that reply data and copies are built through.
    /// </summary>
    public static ConstructorInfo GetConstructor(Type type) =>
        type.GetConstructors().OrderByDescending(constructor => constructor.GetParameters().Length).First();

    private static bool TryGetField(JsonElement json, string name, out JsonElement field)
    {
        foreach (var property in json.EnumerateObject())
        {
            if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                field = property.Value;
                return true;
            }
        }

        field = default;
        return false;
    }

    /// <summary>
    /// Candidates are tried in the assembly's type order and the first whose widest constructor's
    /// parameters all appear in the JSON wins, so one with fewer parameters can match objects meant
    /// for another.
    /// </summary>
    private static Type GetImplementation(JsonElement json, Type type) =>
        type.Assembly.GetTypes()
            .Where(candidate => type.IsAssignableFrom(candidate) && !candidate.IsAbstract && !candidate.IsInterface)
            .FirstOrDefault(candidate => GetConstructor(candidate).GetParameters().All(parameter => TryGetField(json, parameter.Name, out _)))
        ?? throw new InvalidOperationException($"No {type.Name} has the fields {json.GetRawText()}");
}
