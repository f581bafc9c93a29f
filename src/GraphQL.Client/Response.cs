using System.Collections.Immutable;
using System.Text.Json;

namespace GraphQL.Client;

/// <summary>
/// A reply with data: Data is the root query type for a query; RawData keeps the JSON object so
/// that a mutation's field can be read as its own type.
/// </summary>
public class SuccessfulGraphQLResponse
{
    public SuccessfulGraphQLResponse(object data, JsonElement rawData)
    {
        Data = data;
        RawData = rawData;
    }

    public object Data { get; }
    public JsonElement RawData { get; }
}

/// <summary>
/// A reply with errors, or a failure to get a reply at all.
/// </summary>
public class ErrorGraphQLResponse
{
    public ErrorGraphQLResponse(ImmutableList<GraphQLError> errors)
    {
        Errors = errors;
    }

    public ImmutableList<GraphQLError> Errors { get; }
}

/// <summary>
/// One error of a reply; Field names the input it is about, when the server says so.
/// </summary>
public record GraphQLError(string Message, string Field);

public interface IHost
{
    string BaseUri { get; }

    Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage message);
}
