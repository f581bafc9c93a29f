/*
 * Holds a blog comment as the backend returns it, unchangeable after construction. ToBlogComment
 * turns it into a BlogComment by passing on every value.
 */
namespace calsalia.com.client.Press;

/// <summary>
/// A comment as the backend sends it; its constructor parameters are the fields selected.
/// </summary>
public class BlogCommentResponse
{
    public BlogCommentResponse(int id, string articleId, int parentCommentId, string nickname, string markup, string userSecret, string avatarBase64, DateTime date)
    {
        Id = id;
        ArticleId = articleId;
        ParentCommentId = parentCommentId;
        Nickname = nickname;
        Markup = markup;
        UserSecret = userSecret;
        AvatarBase64 = avatarBase64;
        Date = date;
    }

    public int Id { get; }
    public string ArticleId { get; }
    public int ParentCommentId { get; }
    public string Nickname { get; }
    public string Markup { get; }
    public string UserSecret { get; }
    public string AvatarBase64 { get; }
    public DateTime Date { get; }

    /// <summary>
    /// The arguments are positional, in constructor order. Several are strings, so if the order
    /// changed, values would land in the wrong fields without a compile error.
    /// </summary>
    public BlogComment ToBlogComment() => new(Id, ArticleId, ParentCommentId, Nickname, Markup, UserSecret, AvatarBase64, Date);
}
