using GraphQL.Client;
using Microsoft.Extensions.Configuration;

public class HttpClientHost : IHost
{
    public System.Net.Http.HttpClient HttpClient { get; }
    public IConfiguration Configuration { get; }

    public HttpClientHost(System.Net.Http.HttpClient httpClient, IConfiguration configuration)
    {
        HttpClient = httpClient;
        Configuration = configuration;
    }

    /// <summary>
    /// The backend address of the BackendUri setting; every caller of this host sees the same base
    /// URI.
    /// </summary>
    public string BaseUri => Configuration["BackendUri"];

    /// <summary>
    /// Sends the message as given and returns the raw response; failures propagate to the caller.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> SendRequestAsync(System.Net.Http.HttpRequestMessage message)
    {
        return await HttpClient.SendAsync(message);
    }
}
