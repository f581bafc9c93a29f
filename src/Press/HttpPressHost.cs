using System.Net.Http.Json;
using System.Text.Json;

namespace calsalia.com.client.Press;

/// <summary>
/// The blog and the manual as the press server serves them: under its address, a folder per
/// language with blog.json, blog/{articleId}.md, manual.json and manual/{articleId}.md, and the
/// images under images/.
/// </summary>
public class HttpPressHost : IH2nPressBlogHost, IH2nManualHost
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);
    private readonly HttpClient _httpClient;
    private readonly string _pressUri;

    public HttpPressHost(HttpClient httpClient, string pressUri)
    {
        _httpClient = httpClient;
        _pressUri = pressUri.TrimEnd('/');
    }

    private string GetUri(Language language, string path) => $"{_pressUri}/{language.GetLanguageAbbreviation()}/{path}";

    public Task<Blog> GetBlog(Language language) => _httpClient.GetFromJsonAsync<Blog>(GetUri(language, "blog.json"), Options);

    public Task<string> GetBlogArticle(string articleId, Language language) => _httpClient.GetStringAsync(GetUri(language, $"blog/{articleId}.md"));

    public Task<ManualContents> GetManualContents(Language language) => _httpClient.GetFromJsonAsync<ManualContents>(GetUri(language, "manual.json"), Options);

    public Task<string> GetManualArticle(string articleId, Language language) => _httpClient.GetStringAsync(GetUri(language, $"manual/{articleId}.md"));

    public string GetImagesUrl(Language language) => _pressUri + "/images/";
}
