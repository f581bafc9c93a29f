/*
 * Posts the operation text as the query property of a JSON body, adding a bearer token when one is
 * given, and returns a pair in which exactly one side is set. A non-empty errors array wins over
 * any data. Otherwise the data object is kept as raw JSON and, for a query only, also read into
 * the root query type. An HTTP failure, unparsable JSON or a reply without data all become one
 * error with no field.
 */
using System.Collections.Immutable;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace GraphQL.Client;

/// <summary>
/// Sends an operation to {BaseUri}/graphql and reads the reply. A reply with errors, or no reply,
/// is an ErrorGraphQLResponse; the errors name their field in extensions.data.field.
/// </summary>
public static class GraphQLClient
{
    public static async Task<(SuccessfulGraphQLResponse success, ErrorGraphQLResponse error)> SendAsync(
        this IHost host, string text, bool isQuery, string token, Type rootQueryType)
    {
        try
        {
            // TrimEnd keeps a base address that ends in a slash from giving a double slash.
            var message = new HttpRequestMessage(HttpMethod.Post, host.BaseUri.TrimEnd('/') + "/graphql")
            {
                Content = new StringContent(JsonSerializer.Serialize(new { query = text }), Encoding.UTF8, "application/json")
            };

            if (token is not null)
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);

            using var reply = await host.SendRequestAsync(message);
            using var json = JsonDocument.Parse(await reply.Content.ReadAsStringAsync());
            var root = json.RootElement;

            if (root.TryGetProperty("errors", out var errors) && errors.GetArrayLength() > 0)
                return (null, new ErrorGraphQLResponse(errors.EnumerateArray().Select(ToError).ToImmutableList()));

            // Clone copies the element out of the JsonDocument, which the using disposes on
            // return.
            var data = root.GetProperty("data").Clone();

            return (new SuccessfulGraphQLResponse(isQuery ? GraphQLSerializer.Deserialize(data, rootQueryType) : null, data), null);
        }
        catch (Exception e) when (e is HttpRequestException or JsonException or KeyNotFoundException)
        {
            return (null, new ErrorGraphQLResponse(ImmutableList.Create(new GraphQLError(e.Message, null))));
        }
    }

    private static GraphQLError ToError(JsonElement error) =>
        new(error.GetProperty("message").GetString(),
            error.TryGetProperty("extensions", out var extensions) && extensions.TryGetProperty("data", out var data)
            && data.TryGetProperty("field", out var field)
                ? field.GetString()
                : null);
}
