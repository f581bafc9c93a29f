// Stand-in backend: the blog's subscriptions and comments of the real backend, kept in the
// in-memory Store. Mail is a host that cannot be had: a subscription only records the e-mail.
using System.Text.RegularExpressions;
using GraphQL;

namespace Backend;

public partial class Mutation
{
    private static readonly Regex EmailPattern = new(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

    public bool CreateBlogSubscription(string email)
    {
        lock (_store.Lock)
        {
            if (string.IsNullOrWhiteSpace(email) || !EmailPattern.IsMatch(email.Trim()))
                throw Errors.Field("Email", "Enter a valid e-mail");

            _store.BlogSubscriptions.Add(email.Trim());
            return true;
        }
    }

    /// <summary>
    /// Anyone may comment; the comment is owned by whoever knows its userSecret. A reply names an
    /// existing comment of the same article and language.
    /// </summary>
    public BlogComment CreateBlogComment(string articleId, string languageAbbreviation, int parentCommentId, string nickname,
        string email, string markup, string avatarBase64, string userSecret)
    {
        lock (_store.Lock)
        {
            if (string.IsNullOrWhiteSpace(nickname))
                throw new ExecutionError("The nickname is empty");

            if (string.IsNullOrWhiteSpace(markup))
                throw new ExecutionError("The comment is empty");

            if (parentCommentId != 0 && !_store.BlogComments.Any(comment =>
                    comment.Id == parentCommentId && comment.ArticleId == articleId && comment.LanguageAbbreviation == languageAbbreviation))
                throw new ExecutionError("The comment to reply to is not found");

            var blogComment = new BlogComment
            {
                Id = _store.NextId(),
                ArticleId = articleId,
                LanguageAbbreviation = languageAbbreviation,
                ParentCommentId = parentCommentId,
                Nickname = nickname.Trim(),
                Email = email,
                Markup = markup,
                UserSecret = userSecret,
                AvatarBase64 = avatarBase64,
                Date = DateTime.UtcNow
            };
            _store.BlogComments.Add(blogComment);
            return blogComment;
        }
    }

    /// <summary>
    /// A deleted comment keeps its place among the replies; only its markup is emptied.
    /// </summary>
    public BlogComment DeleteBlogComment(int commentId, string userSecret)
    {
        lock (_store.Lock)
        {
            var blogComment = GetOwnBlogComment(commentId, userSecret);
            blogComment.Markup = "";
            return blogComment;
        }
    }

    public BlogComment EditBlogComment(int commentId, string userSecret, string markup)
    {
        lock (_store.Lock)
        {
            var blogComment = GetOwnBlogComment(commentId, userSecret);

            if (blogComment.Markup.Length == 0)
                throw new ExecutionError("The comment is deleted");

            if (string.IsNullOrWhiteSpace(markup))
                throw new ExecutionError("The comment is empty");

            blogComment.Markup = markup;
            return blogComment;
        }
    }

    private BlogComment GetOwnBlogComment(int commentId, string userSecret)
    {
        var blogComment = _store.BlogComments.FirstOrDefault(comment => comment.Id == commentId)
                          ?? throw new ExecutionError("Comment not found");

        return !string.IsNullOrEmpty(userSecret) && blogComment.UserSecret == userSecret
            ? blogComment
            : throw new ExecutionError("This is not your comment");
    }
}
