namespace calsalia.com.client;

/// <summary>
/// The blog of one language: its articles and their authors.
/// </summary>
public record Blog(ImmutableList<BlogArticle> Articles, ImmutableList<PressAuthor> Authors)
{
    public BlogArticle GetArticle(string articleId) =>
        Articles.TryGet(article => article.ArticleId == articleId, out var article)
            ? article
            : throw new InvalidOperationException($"Blog article {articleId} is not found");

    public PressAuthor GetAuthor(string name) =>
        Authors.TryGet(author => author.Name.EqualCaseInsensitive(name), out var author)
            ? author
            : throw new InvalidOperationException($"Blog author {name} is not found");
}

public record BlogArticle(string ArticleId, string Category, string Title, DateTime Date, ImmutableList<string> Tags, string Author);

public record PressAuthor(string Name, string Title, string PhotoPath, ImmutableList<SocialLink> SocialLinks);

public record SocialLink(string SocialNetworkName, string Link);

/// <summary>
/// The manual's table of contents; IndexArticleId is the article the manual opens with.
/// </summary>
public record ManualContents(string IndexArticleId, ImmutableList<ManualArticle> Articles);

public record ManualArticle(string ArticleId, string Title);

/// <summary>
/// A comment under an article; ParentCommentId 0 marks a top-level comment, Date is UTC.
/// </summary>
public record BlogComment(int Id, string ArticleId, int ParentCommentId, string Nickname, string MarkupString, string UserSecret, string AvatarBase64, DateTime Date);

public record BlogCommentDraft(string ArticleId, Language Language, int ParentCommentId, string Message);

public record BlogCommentForm(string Nickname, string Email, string Message, bool ShowNickname, bool ShowEmail);

public record EditBlogCommentForm(int CommentId, string Markup);

public record BlogArticlePageModel(BlogCommentForm CommentForm, ImmutableDictionary<int, BlogCommentForm> ReplyForms, EditBlogCommentForm EditCommentForm);

/// <summary>
/// The avatars of comment authors. The first six are the random ones of anonymous authors.
/// The images are missing art: each is a blank placeholder image.
/// </summary>
public enum BlogAvatar
{
    [Base64(BlogAvatarImages.BlankImage)] Avatar1,
    [Base64(BlogAvatarImages.BlankImage)] Avatar2,
    [Base64(BlogAvatarImages.BlankImage)] Avatar3,
    [Base64(BlogAvatarImages.BlankImage)] Avatar4,
    [Base64(BlogAvatarImages.BlankImage)] Avatar5,
    [Base64(BlogAvatarImages.BlankImage)] Avatar6,
    [Base64(BlogAvatarImages.BlankImage)] CalsaLia
}

public static class BlogAvatarImages
{
    /// <summary>
    /// A transparent 1x1 PNG.
    /// </summary>
    public const string BlankImage = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
}

[AttributeUsage(AttributeTargets.Field)]
public class Base64Attribute : Attribute
{
    public Base64Attribute(string value) => Value = value;

    public string Value { get; }
}

[AttributeUsage(AttributeTargets.Field)]
public class EmailAttribute : Attribute
{
    public EmailAttribute(string value) => Value = value;

    public string Value { get; }
}
