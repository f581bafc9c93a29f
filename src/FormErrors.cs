using GraphQL.Client;

namespace calsalia.com.client;

/// <summary>
/// The errors of a form: Error is about the whole form, FieldErrors by the name of the field.
/// </summary>
public record FormErrors(string Error, ImmutableDictionary<string, string> FieldErrors)
{
    public static FormErrors Default { get; } = new(null, ImmutableDictionary<string, string>.Empty);

    public bool TryGetFieldError(string field, out string error) => FieldErrors.TryGetValue(field, out error);
}

public static class FormHelper
{
    public const string UnknownError = "Unknown error";

    public static FormErrors ToSingleFormError(string error) => FormErrors.Default with { Error = error };

    /// <summary>
    /// Errors that name a field go to that field, the others to the form.
    /// </summary>
    public static FormErrors GetFormErrors(this ErrorGraphQLResponse response) =>
        new(response.Errors.Where(error => error.Field is null).Select(error => error.Message).FirstOrDefault(),
            response.Errors.Where(error => error.Field is not null)
                    .GroupBy(error => error.Field, StringComparer.OrdinalIgnoreCase)
                    .ToImmutableDictionary(group => group.Key, group => group.First().Message, StringComparer.OrdinalIgnoreCase));

    public static string GetSingleErrorOrUnknown(this ErrorGraphQLResponse response) =>
        response.Errors.Count == 1 ? response.Errors[0].Message : UnknownError;
}
