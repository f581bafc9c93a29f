/*
 * Same shape for a press blog: per-language blog listing, article text and images URL.
 */
namespace calsalia.com.client.Press;

public interface IH2nPressBlogHost
{
    Task<Blog> GetBlog(Language language);
    Task<string> GetBlogArticle(string articleId, Language language);
    string GetImagesUrl(Language language);
}
