using System.Collections;
using System.Collections.Immutable;
using System.Reflection;
using System.Text.Json;

namespace GraphQL.Client;

public static class OperationHelper
{
    /// <summary>
    /// Items are raw text (field names, fragment spreads), fields or selection sets.
    /// </summary>
    public static Field WithSelection(string header, params object[] items) => new(header, ToSelectionSet(items));

    public static Field WithSelection(this Field field, params object[] items) => new(field.Header, ToSelectionSet(items));

    public static Field ToField(string rawText) => new(rawText);

    public static SelectionSet ToSingleItemSelectionSet(Field field) => new(ImmutableList.Create<ISelectionItem>(field));

    public static QueryOperation ToQueryOperation(this Field field) => new(ImmutableList.Create(field));

    public static MutationOperation ToMutationOperation(this Field field) => new(ImmutableList.Create(field));

    public static MutationOperation ToMutationWithEmptySelection(string rawField) => ToField(rawField).ToMutationOperation();

    /// <summary>
    /// A field header with its arguments written as GraphQL literals.
    /// </summary>
    public static Field WithArguments(string name, params (string name, object value)[] arguments) =>
        name.WithArguments(arguments.Select(argument => $"{argument.name}: {ToLiteral(argument.value)}").ToArray());

    /// <summary>
    /// The selection of a response type: the names of its constructor parameters whose types are
    /// scalars, in camel case.
    /// </summary>
    public static SelectionSet GetSelectionSet(Type type)
    {
        var names = GraphQLSerializer.GetConstructor(type)
                        .GetParameters()
                        .Where(parameter => IsScalar(parameter.ParameterType))
                        .Select(parameter => char.ToLowerInvariant(parameter.Name[0]) + parameter.Name[1..]);

        return new SelectionSet(names.Select(name => (ISelectionItem)ToField(name)).ToImmutableList());
    }

    public static bool IsScalar(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;

        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
               || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan);
    }

    public static string ToLiteral(object value) => value switch
    {
        null => "null",
        string text => JsonSerializer.Serialize(text),
        bool flag => flag ? "true" : "false",
        Enum item => item.ToString(),
        IFormattable number => number.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => JsonSerializer.Serialize(value.ToString())
    };

    internal static SelectionSet ToSelectionSet(object[] items) =>
        new(items.SelectMany(ToSelectionItems).ToImmutableList());

    private static IEnumerable<ISelectionItem> ToSelectionItems(object item) => item switch
    {
        string text => new[] { ToField(text) },
        SelectionSet set => set.Items,
        ISelectionItem selectionItem => new[] { selectionItem },
        _ => throw new ArgumentException($"{item?.GetType().Name} is not a selection item")
    };
}

/// <summary>
/// The extension forms on field headers; the plain forms of the same signatures are in
/// OperationHelper.
/// </summary>
public static class FieldHeaderHelper
{
    public static Field WithSelection(this string header, params object[] items) => OperationHelper.WithSelection(header, items);

    public static Field WithArguments(this string name, params string[] rawArguments) => new($"{name}({string.Join(", ", rawArguments)})");

    /// <summary>
    /// One query of all the root fields given as raw text or fields.
    /// </summary>
    public static QueryOperation Merge(this object[] fields) =>
        new(fields.Select(field => field as Field ?? OperationHelper.ToField((string)field)).ToImmutableList());
}

public static class InputObjectHelper
{
    /// <summary>
    /// The public properties of an input as a GraphQL input object: { websiteUrl: "x", ... }.
    /// </summary>
    public static string GetPropertyNameValueString(this object input) =>
        "{ " + string.Join(", ", input.GetType().GetProperties().Select(property =>
            $"{char.ToLowerInvariant(property.Name[0])}{property.Name[1..]}: {OperationHelper.ToLiteral(property.GetValue(input))}")) + " }";
}
