namespace GraphQL.Client;

/// <summary>
/// A request that the app holds until its reply comes back.
/// </summary>
public interface IRequest
{
}

/// <summary>
/// No request: the identity of Merge.
/// </summary>
public class NullRequest : IRequest
{
    public static IRequest Instance { get; } = new NullRequest();

    private NullRequest()
    {
    }
}

/// <summary>
/// An operation with the reducers of its reply over the state T.
/// </summary>
public class Request<T> : IRequest, IMergeableRequest
{
    public Request(Operation operation, Func<SuccessfulGraphQLResponse, T, T> onSuccess, Func<ErrorGraphQLResponse, T, T> onError)
    {
        Operation = operation;
        SuccessHandler = onSuccess;
        ErrorHandler = onError;
    }

    public Operation Operation { get; }
    public Func<SuccessfulGraphQLResponse, T, T> SuccessHandler { get; }
    public Func<ErrorGraphQLResponse, T, T> ErrorHandler { get; }

    public T OnSuccessfulResponse(SuccessfulGraphQLResponse response, T state) => SuccessHandler(response, state);

    public T OnErrorResponse(ErrorGraphQLResponse response, T state) => ErrorHandler(response, state);

    IRequest IMergeableRequest.TryMerge(IRequest other) =>
        Operation is QueryOperation query && other is Request<T> { Operation: QueryOperation otherQuery } otherRequest
            ? new Request<T>(query.Merge(otherQuery),
                (response, state) => otherRequest.OnSuccessfulResponse(response, OnSuccessfulResponse(response, state)),
                (response, state) => otherRequest.OnErrorResponse(response, OnErrorResponse(response, state)))
            : null;
}

internal interface IMergeableRequest
{
    IRequest TryMerge(IRequest other);
}

public static class RequestHelper
{
    /// <summary>
    /// Two queries over the same state become one query whose reply runs both handlers; otherwise
    /// the other request takes the place of this one.
    /// </summary>
    public static IRequest Merge(this IRequest request, IRequest other)
    {
        if (request is NullRequest)
            return other;
        if (other is NullRequest)
            return request;

        return (request as IMergeableRequest)?.TryMerge(other) ?? other;
    }

    public static IRequest Merge<T>(this IRequest request, IEnumerable<Request<T>> others) =>
        others.Aggregate(request, (result, other) => result.Merge(other));
}
