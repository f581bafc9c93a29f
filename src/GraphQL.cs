/*
 * Keeps pending request strings in an immutable queue and applies a response handler to the App
 * state as an action. Add returns a new RequestQueue and leaves the old one untouched, and
 * TryGetCombinedRequest hands a request out only when exactly one is queued. ResponseReceivedEvent
 * runs its handler against the App and then clears a request the handler left unchanged.
 */
using GraphQL.Client;
using System;
using System.Collections.Immutable;

namespace calsalia.com.client
{
    public class RequestQueue
    {
        public RequestQueue(ImmutableList<string> requests)
        {
            Requests = requests;
        }

        public ImmutableList<string> Requests { get; }

        /// <summary>
        /// An empty queue gives false with an empty string, and a single entry gives true with that
        /// string. Two or more entries throw NotImplementedException, so callers must never queue
        /// more than one request.
        /// </summary>
        public bool TryGetCombinedRequest(out string result)
        {
            if (Requests.Count == 0)
            {
                result = string.Empty;
                return false;
            }
            else if (Requests.Count == 1)
                result = Requests[0];
            else
                throw new NotImplementedException($"Combining multiple request isn't supported");

            return true;
        }

        /// <summary>
        /// A null, empty or whitespace request returns this same instance. Any other request yields
        /// a new queue with the request appended.
        /// </summary>
        public RequestQueue Add(string request)
        {
            if (string.IsNullOrWhiteSpace(request))
                return this;

            return new RequestQueue(Requests.Add(request.VerifyArgumentNotNullOrWhiteSpace(nameof(request))));
        }

        public bool IsEmpty => Requests.Count == 0;

        /// <summary>
        /// Each read builds a fresh empty queue, not a shared one.
        /// </summary>
        public static RequestQueue Empty => new RequestQueue(ImmutableList<string>.Empty);

        public static RequestQueue FromSingleRequest(string request) => Empty.Add(request);
    }

    public class ResponseReceivedEvent : IAction<App>
    {
        public ResponseReceivedEvent(Func<App, App> handleResponse)
        {
            HandleResponse = handleResponse;
        }

        public Func<App, App> HandleResponse { get; }

        /// <summary>
        /// The response handler runs first; the request is then reset to NullRequest so the app no
        /// longer treats it as pending, unless the handler set a new one, which is then sent.
        /// </summary>
        public App Reduce(App app)
        {
            var result = HandleResponse(app);

            return result.Request == app.Request ? result with { Request = NullRequest.Instance } : result;
        }
    }
}
