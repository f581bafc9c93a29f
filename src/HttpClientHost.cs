using GraphQL.Client;

public class HttpClientHost : IHost
{
    public System.Net.Http.HttpClient HttpClient { get; }

    public HttpClientHost(System.Net.Http.HttpClient httpClient)
    {
        HttpClient = httpClient;
    }

    /// <summary>
    /// Fixed backend address; every caller of this host sees the same base URI.
    /// </summary>
    public string BaseUri => "https://backend.example";

    /// <summary>
    /// Sends the message as given and returns the raw response; failures propagate to the caller.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendRequestAsync(System.Net.Http.HttpRequestMessage message)
    {
        return await HttpClient.SendAsync(message);
    }
}
