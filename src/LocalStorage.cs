namespace calsalia.com.client;

/// <summary>
/// What the app keeps in the browser between visits. A UserId of 0 means nobody is logged in;
/// Token is the session token sent with every request.
/// </summary>
public record LocalStorage(
    int UserId,
    UserClaims UserClaims,
    string Token,
    string UserSecret,
    BlogAvatar? BlogAvatar,
    string BlogCommentsNickname,
    string BlogCommentsEmail,
    ImmutableList<BlogCommentDraft> BlogCommentDrafts,
    bool IsSubscribedOnBlog)
{
    public static LocalStorage Default { get; } =
        new(0, UserClaims.GuestClaims, null, null, null, null, null, ImmutableList<BlogCommentDraft>.Empty, false);
}
