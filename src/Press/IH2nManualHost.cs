/*
 * Asynchronously supplies per-language manual contents and article text, plus a synchronous images
 * URL.
 */
namespace calsalia.com.client.Press;

public interface IH2nManualHost
{
    Task<ManualContents> GetManualContents(Language language);
    Task<string> GetManualArticle(string articleId, Language language);
    string GetImagesUrl(Language language);
}
