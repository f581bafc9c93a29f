/*
 * Extension methods that turn blog navigation, URL parsing, comment handling and avatar lookup
 * into new immutable App states. Navigation methods return a verified copy of the App with the new
 * locator. When blog or article data is missing, they start background loads through the static
 * Host, and those loads later dispatch events that merge the results into dictionaries keyed by
 * language. Comment actions attach a GraphQL Request<App> whose success and failure callbacks
 * change the state once the server answers. Drafts, nickname, email, user secret and avatar are
 * kept in LocalStorage, and the comment form methods work on the current page model as a
 * BlogArticlePageModel.
 */
using calsalia.com.client.Press;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using System;
using System.Collections.Immutable;
using GraphQL.Client;
using System.Linq;

namespace calsalia.com.client
{
    public static class BlogHelper
    {
        /// <summary>
        /// Shared by every navigation method, which calls GetBlog or GetBlogArticle on it, so it
        /// must be assigned before any blog navigation happens.
        /// </summary>
        public static IH2nPressBlogHost Host;

        /// <summary>
        /// The returned state does not yet contain the blog. The fetch runs on Task.Run, is handed
        /// to WaitIfPrerendering, and stores its result later through a dispatched event on the
        /// app's dispatcher. The resolved check reads the incoming app, not newApp.
        /// </summary>
        public static App NavigateToBlog(this App app, ILocator locator)
        {
            var newApp = (app with { Locator = locator }).Verify();

            if (!app.IsBlogResolved)
            {
                // On success the blog is stored under the state's language at the moment the event
                // is applied, replacing any earlier entry.
                AppHelper.WaitIfPrerendering(Task.Run(async () =>
                {
                    var blog = await Host.GetBlog(app.Language);
                    DispatcherHelper.Dispatch(new Event<App>(s => s with { Blogs = s.Blogs.SetItem(s.Language, blog) }), app.Dispatcher);
                }));
            }

            return newApp;
        }

        public static App NavigateToBlogArticle(this App app, BlogArticleLocator locator)
        {
            // Merge keeps any request already pending and adds the comments query to it. On
            // success, every returned comment is converted and the list replaces whatever was
            // stored under (ArticleId, Language); on failure the state is returned unchanged. The
            // page model is rebuilt from saved drafts, so forms reopen with their text.
            var newApp = (app with
            {
                Locator = locator,
                Request = app.Request.Merge(new Request<App>(GraphQLHelper
                    .WithSelectionOfType($"blogComments(blogArticleId: {locator.ArticleId.Quoted()}, languageAbbreviation: {app.Language.GetLanguageAbbreviation().Quoted()})", typeof(BlogCommentResponse))
                    .ToQueryOperation(),
                        (r, s) => s with
                        {
                            BlogComments = s.BlogComments.SetItem((locator.ArticleId, s.Language), GraphQLHelper.GetRootQueryResponse(r).BlogComments.Value.Select(x => x.ToBlogComment()).ToImmutableList()),
                        },
                        (r, s) => s)),
                CurrentPageModel = app.GetBlogArticlePageModel(locator.ArticleId, app.Language)
            }).Verify();

            // The article arrives as a markup string and is parsed before it is stored. This load
            // and the blog load below are independent, so both may start on one navigation.
            if (!app.IsBlogArticleResolved(locator.ArticleId))
            {
                AppHelper.WaitIfPrerendering(Task.Run(async () =>
                {
                    var articleString = await Host.GetBlogArticle(locator.ArticleId, app.Language);
                    var article = MarkupHelper.ParseMarkup(articleString);

                    DispatcherHelper.Dispatch(new Event<App>(s => s with
                    {
                        BlogArticles = s.BlogArticles.SetItem((locator.ArticleId, s.Language), article)
                    }), app.Dispatcher);
                }));

            }

            // Blog data is also needed on the article page and is loaded the same way as in
            // NavigateToBlog.
            if (!app.IsBlogResolved)
            {
                AppHelper.WaitIfPrerendering(Task.Run(async () =>
                {
                    var blog = await Host.GetBlog(app.Language);
                    DispatcherHelper.Dispatch(new Event<App>(s => s with { Blogs = s.Blogs.SetItem(s.Language, blog) }), app.Dispatcher);
                }));
            }


            return newApp;
        }

        /// <summary>
        /// Accepts only a blog index URL. For example, "Blog" gives a locator whose filter comes
        /// from ParseBlogFilter, "Blog/Design" gives a category filter named "Design", and
        /// "Blog/Design/x" returns false, so that article URLs are left to
        /// TryParseBlogArticleLocator.
        /// </summary>
        public static bool TryParseBlogLocator(this Url url, out BlogLocator? result)
        {
            result = null;

            var urlReader = url.ToUrlReader();

            if (urlReader.IsCurrent("Blog") == false)
                return false;

            if (urlReader.HasNext == false)
            {
                result = new BlogLocator(url.ParseBlogFilter());
                return true;
            }

            // After moving to the second segment, a further segment means the URL is not a blog
            // index.
            if (urlReader.MoveNext().HasNext)
                return false;

            result = new BlogLocator(new BlogCategoryFilter(urlReader.Current));
            return true;
        }

        /// <summary>
        /// Precedence is path category, then the "tag" query parameter as a topic filter, then
        /// "author". If both tag and author are present, tag wins. With none of them, the shared
        /// NullBlogFilter.Instance is returned.
        /// </summary>
        public static IBlogFilter ParseBlogFilter(this Url url)
        {
            var urlReader = url.ToUrlReader();

            if (urlReader.MoveAfter("Blog").MoveNext().MoveNext().HasCurrent &&
                urlReader.HasNext == false)
                return new BlogCategoryFilter(urlReader.Current);

            if (url.TryGetParameterValue("tag", out string? topic))
                return new BlogTopicFilter(topic);

            if (url.TryGetParameterValue("author", out string? author))
                return new BlogAuthorFilter(author);

            return NullBlogFilter.Instance;
        }

        /// <summary>
        /// Needs at least "Blog/{category}/{articleId}", and the category comes before the id.
        /// Segments after the id are not checked, so "Blog/a/b/c" still yields article "b" in
        /// category "a". "Blog/a" fails here but matches TryParseBlogLocator.
        /// </summary>
        public static bool TryParseBlogArticleLocator(this Url url, out BlogArticleLocator? result)
        {
            result = null;

            var urlReader = url.ToUrlReader();

            if (urlReader.IsCurrent("Blog") == false)
                return false;

            if (urlReader.MoveNext().HasCurrent == false)
                return false;

            var category = urlReader.Current;

            if (urlReader.MoveNext().HasCurrent  == false)
                return false;

            result = new BlogArticleLocator(urlReader.Current,
                                       category);
            return true;
        }

        /// <summary>
        /// The article title is the current crumb, and the trail leads from the unfiltered blog to
        /// the article's category listing.
        /// </summary>
        public static Breadcrumbs GetBreadcrumbs(this BlogArticleLocator locator, string articleTitle)
        {
            return new Breadcrumbs(articleTitle, ImmutableList.Create(
                ("Blog", (ILocator)BlogLocator.NoFilter),
                (locator.Category,(ILocator)new BlogLocator(new BlogCategoryFilter(locator.Category)))));
        }

        /// <summary>
        /// Each filter kind maps to its own title and a two-step trail through the matching listing
        /// page. The unfiltered blog has no trail. Any other filter type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Breadcrumbs GetBreadcrumbs(this BlogLocator locator)
        {
            switch (locator.Filter)
            {
                case NullBlogFilter _:
                    return new Breadcrumbs("Blog", ImmutableList<(string, ILocator)>.Empty);

                case BlogCategoryFilter categoryFilter:
                    return new Breadcrumbs(categoryFilter.CategoryName, ImmutableList.Create(
                        ("Blog", (ILocator)BlogLocator.NoFilter),
                        ("Categories", (ILocator)NavigationHelper.GetLocator(PageType.BlogCategories)))); 

                case BlogTopicFilter topicFilter:
                    return new Breadcrumbs(topicFilter.Topic, ImmutableList.Create(
                        ("Blog", (ILocator)BlogLocator.NoFilter),
                        ("Topics", (ILocator)NavigationHelper.GetLocator(PageType.BlogTopics)))); 

                case BlogAuthorFilter authorFilter:
                    return new Breadcrumbs(authorFilter.AuthorName, ImmutableList.Create(
                        ("Blog", (ILocator)BlogLocator.NoFilter),
                        ("Authors", (ILocator)NavigationHelper.GetLocator(PageType.BlogAuthors)))); 
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(locator));
            }
        }

        public static BlogArticleLocator GetLocator(this BlogArticle article)
        {
            return new BlogArticleLocator(article.ArticleId, article.Category);
        }

        /// <summary>
        /// On success, a toast is shown and IsSubscribedOnBlog is set in LocalStorage so the flag
        /// persists. On failure, only an error toast is added.
        /// </summary>
        public static App SubscribeOnBlog(this App app, string email)
        {
            return app with
            {
                Request = app.Request.Merge(new Request<App>(
                    OperationHelper.ToMutationWithEmptySelection("CreateBlogSubscription(email: " + email.Quoted() + ")"),
                    (r, s) => AppHelper.AddSuccessToast(s, "Thank you for your subscription!") with
                    {
                        LocalStorage = s.LocalStorage with
                        {
                            IsSubscribedOnBlog = true
                        }
                    },
                    (r, s) => AppHelper.AddErrorResponseToast(s, r)))
            };
        }

        /// <summary>
        /// Replies are threaded only one level deep. For example, replying to comment 7 whose
        /// parent is 3 opens the form keyed 3, and replying to top-level comment 3 also uses key 3.
        /// AddIfNotContains keeps a form already open for that thread along with its typed text.
        /// The comment must be loaded, or GetBlogCommentById throws.
        /// </summary>
        public static App ReplyToComment(this App app, string articleId, int commentId)
        {
            var comment = commentId.GetBlogCommentById(app);
            var parentCommentId = comment.ParentCommentId == 0 ? commentId : comment.ParentCommentId;
            return AppHelper.ReplaceCurrentPageModel<BlogArticlePageModel>(app, model => model with
            {
                ReplyForms = model.ReplyForms
                    .AddIfNotContains(parentCommentId, app.GetBlogCommentForm(articleId, parentCommentId) with
                    {
                        Message = "**@" + comment.Nickname + "**, ",
                    })
            });
        }

        /// <summary>
        /// The main form uses parentCommentId 0. A reply form is reopened for every saved reply
        /// draft of this article and language, and no comment is in edit mode.
        /// </summary>
        public static BlogArticlePageModel GetBlogArticlePageModel(this App app, string articleId, Language language)
        {
            return new BlogArticlePageModel(CommentForm: app.GetBlogCommentForm(articleId, parentCommentId: 0),
                                            ReplyForms: app.LocalStorage.BlogCommentDrafts.Where(draft => draft.ArticleId == articleId && draft.Language == language && draft.ParentCommentId != 0).ToImmutableDictionary(draft => draft.ParentCommentId, draft => app.GetBlogCommentForm(articleId, draft.ParentCommentId)), 
                                            EditCommentForm: null);
        }

        /// <summary>
        /// Nickname and email fields are shown only when no non-blank value is stored, and null
        /// stored values become empty strings. The message is prefilled from the matching draft if
        /// one exists.
        /// </summary>
        public static BlogCommentForm GetBlogCommentForm(this App app, string articleId, int parentCommentId)
        {
            var nickname = app.LocalStorage.BlogCommentsNickname;
            var email = app.LocalStorage.BlogCommentsEmail;

            return new BlogCommentForm(Nickname: nickname ?? string.Empty,
                                       Email: email ?? string.Empty,
                                       Message: app.TryGetBlogCommentDraft(articleId, parentCommentId, out var message) ? message : string.Empty,
                                       ShowNickname: nickname.IsNullOrWhitespace(),
                                       ShowEmail: email.IsNullOrWhitespace());
        }

        /// <summary>
        /// A draft matches on article, the app's current language and parent id, where parent 0
        /// means the top-level comment form.
        /// </summary>
        public static bool TryGetBlogCommentDraft(this App app, string articleId, int parentCommentId, out string? result)
        {
            if (app.LocalStorage.BlogCommentDrafts.TryGet(draft => draft.ArticleId == articleId && draft.Language == app.Language && draft.ParentCommentId == parentCommentId, out var draft))
            {
                result = draft!.Message;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Replaces the matching draft or adds a new one, keyed the same way as
        /// TryGetBlogCommentDraft.
        /// </summary>
        public static App SaveBlogCommentDraft(this App app, string articleId, int parentCommentId, string markup)
        {
            return app with
            {
                LocalStorage = app.LocalStorage with
                {
                    BlogCommentDrafts = app.LocalStorage.BlogCommentDrafts.ReplaceOrAdd(draft => draft.ArticleId == articleId && draft.Language == app.Language && draft.ParentCommentId == parentCommentId, new BlogCommentDraft(articleId, app.Language, parentCommentId, markup))
                }
            };
        }

        /// <summary>
        /// Removes the draft and closes the reply form for that thread. For parent 0, the main form
        /// is rebuilt from the updated app, so its message comes back empty; reply cancels leave
        /// the main form untouched.
        /// </summary>
        public static App CancelComment(this App app, string articleId, int parentCommentId)
        {
            app = app with
            {
                LocalStorage = app.LocalStorage with
                {
                    BlogCommentDrafts = app.LocalStorage.BlogCommentDrafts.RemoveAll(draft => draft.ArticleId == articleId && draft.Language == app.Language && draft.ParentCommentId == parentCommentId)
                }
            };

            return AppHelper.ReplaceCurrentPageModel<BlogArticlePageModel>(app, model => model with
            {
                ReplyForms = model.ReplyForms.Remove(parentCommentId),
                CommentForm = parentCommentId == 0 ? app.GetBlogCommentForm(articleId, parentCommentId: 0) : model.CommentForm
            });
        }

        /// <summary>
        /// A user secret GUID is created once and kept in LocalStorage, and it later ties this
        /// browser to its comments for editing and deleting. If no avatar can be found, a random
        /// one is stored so later comments reuse it. Request is assigned rather than merged, so any
        /// pending request is replaced.
        /// </summary>
        public static App PostBlogComment(this App app, string articleId, int parentCommentId, string nickname, string email, string message)
        {
            if (app.LocalStorage.UserSecret.IsNullOrWhitespace())
                app = app.ReplaceLocalStorage(app.LocalStorage with { UserSecret = Guid.NewGuid().ToString() });

            if (!app.TryGetAvatarBase64(out var avatarBase64))
            {
                var avatar = GetRandomAvatar();
                app = app.ReplaceLocalStorage(app.LocalStorage with { BlogAvatar = avatar });
                avatarBase64 = avatar.GetAvatarBase64();
            }

            return app with
            {
                Request = new Request<App>(
                    OperationHelper
                        .WithArguments("CreateBlogComment", ("articleId", articleId),
                                                            ("languageAbbreviation", app.Language.GetLanguageAbbreviation()),
                                                            ("parentCommentId", parentCommentId),
                                                            ("nickname", nickname),
                                                            ("email", email),
                                                            ("markup", message),
                                                            ("avatarBase64", avatarBase64),
                                                            ("userSecret", app.LocalStorage.UserSecret))
                        .WithSelection(OperationHelper.GetSelectionSet(typeof(BlogCommentResponse)))
                        .ToMutationOperation(),
                    (r, s) => 
                    {
                        // The nickname comes from the server response, while the email is the one
                        // typed. The posted draft is removed, and the new comment is appended to
                        // the article's list for the current language.
                        var newApp = s.ReplaceLocalStorage(s.LocalStorage with
                        {
                            BlogCommentsNickname = r.GetData<BlogCommentResponse>().Nickname,
                            BlogCommentsEmail = email,
                            BlogCommentDrafts = s.LocalStorage.BlogCommentDrafts.RemoveAll(draft => draft.ArticleId == articleId && draft.Language == s.Language && draft.ParentCommentId == parentCommentId)
                        }) with
                        {
                            BlogComments = s.BlogComments.AddOrAddToList((articleId, s.Language), r.GetData<BlogCommentResponse>().ToBlogComment())
                        };

                        // The page model is rebuilt after the draft removal, so the posted form
                        // comes back empty and that thread's reply form closes, since reply forms
                        // are built only from the remaining drafts.
                        return AppHelper.ReplaceCurrentPageModel<BlogArticlePageModel>(newApp, newApp.GetBlogArticlePageModel(articleId, newApp.Language));
                    }, (r, s) => AppHelper.AddErrorToast(s, r.GetFormErrors().Error)),
            };
        }

        /// <summary>
        /// The server returns the affected comment, which replaces the local copy by id instead of
        /// being removed from the list. The stored user secret identifies the author.
        /// </summary>
        public static App DeleteComment(this App app, int commentId)
        {
            return app with
            {
                Request = new Request<App>(GraphQLHelper
                    .WithSelectionOfType($"DeleteBlogComment(commentId: {commentId}, userSecret: {app.LocalStorage.UserSecret.Quoted()})", typeof(BlogCommentResponse))
                    .ToMutationOperation(),
                    (r, s) => s.ReplaceBlogComment(r.GetData<BlogCommentResponse>().ToBlogComment()), (r, s) => AppHelper.AddErrorToast(s, r.GetFormErrors().Error))
            };
        }

        /// <summary>
        /// The indexer throws if no comment list is loaded for that article in the current
        /// language.
        /// </summary>
        private static App ReplaceBlogComment(this App app, BlogComment newComment)
        {
            var commentsOfArticle = app.BlogComments[(newComment.ArticleId, app.Language)];

            return app with
            {
                BlogComments = app.BlogComments.SetItem((newComment.ArticleId, app.Language), commentsOfArticle
                    .Replace(comment => comment.Id == newComment.Id, newComment))
            };
        }

        /// <summary>
        /// Only one comment can be in edit mode at a time, since the page model holds a single edit
        /// form. It is prefilled with the comment's current markup.
        /// </summary>
        public static App EditComment(this App app, int commentId)
        {
            return AppHelper.ReplaceCurrentPageModel<BlogArticlePageModel>(app, model => model with
            {
                EditCommentForm = new EditBlogCommentForm(commentId, commentId.GetBlogCommentById(app).MarkupString)
            });
        }

        public static App StopEditingBlogComment(this App app)
        {
            return AppHelper.ReplaceCurrentPageModel<BlogArticlePageModel>(app, model => model with
            {
                EditCommentForm = null
            });
        }

        /// <summary>
        /// If the trimmed text equals the stored markup, the app is returned unchanged and the edit
        /// form stays open. Otherwise, the form closes at once, before the reply arrives, and the
        /// untrimmed message is sent.
        /// </summary>
        public static App SaveComment(this App app, int commentId, string newMessage)
        {
            if (commentId.GetBlogCommentById(app).MarkupString == newMessage.Trim())
                return app;


            return app.StopEditingBlogComment() with {
                Request = new Request<App>(GraphQLHelper
                    .WithSelectionOfType($"EditBlogComment(commentId: {commentId}, userSecret: {app.LocalStorage.UserSecret.Quoted()}, markup: {newMessage.Quoted()})", typeof(BlogCommentResponse))
                    .ToMutationOperation(),
                    (r, s) => s.ReplaceBlogComment(r.GetData<BlogCommentResponse>().ToBlogComment()), (r, s) => AppHelper.AddErrorToast(s, r.GetFormErrors().Error)),
            };
        }

        /// <summary>
        /// Throws InvalidOperationException when the id is not in any loaded comment list.
        /// </summary>
        public static BlogComment GetBlogCommentById(this int commentId, App app)
        {
            if (TryGetBlogCommentById(commentId, app, out var result) == false)
                throw new InvalidOperationException($"Comment with id {commentId} not found");

            return result!;
        }

        public static bool TryGetBlogCommentById(this int commentId, App app, out BlogComment? result)
        {
            // Searches the comments of every loaded article and language, and returns the first
            // comment with a matching id.
            return app.BlogComments.SelectMany(x => x.Value).TryGet(comment => comment.Id == commentId, out result);
        }

        /// <summary>
        /// Users whose role is Admin or higher can always edit or delete, once the current user is
        /// resolved. Others need a matching user secret and a comment dated before DateTime.UtcNow
        /// but less than 15 minutes before it. For example, a comment posted at 10:00 is editable
        /// at 10:14 but not at 10:15.
        /// </summary>
        public static bool IsUserCanEditOrDeleteComment(this App app, BlogComment comment)
        {
            if (app.IsCurrentUserResolved && app.CurrentUser.Role >= Role.Admin)
                return true;

            if (app.LocalStorage.UserSecret == comment.UserSecret &&
                comment.Date < DateTime.UtcNow &&
                (DateTime.UtcNow - comment.Date).TotalMinutes < 15)
                return true;

            return false;
        }

        /// <summary>
        /// Checks in order: an avatar bound to the user's email, the admin avatar, then the avatar
        /// stored locally. If none applies, it returns false with a null result.
        /// </summary>
        public static bool TryGetAvatarBase64(this App app, out string? result)
        {
            if (app.IsCurrentUserResolved && app.CurrentUser.Email.TryGetAvatarBase64ByEmail(out result))
                return true;

            if (app.IsCurrentUserResolved && app.CurrentUser.Role >= Role.Admin)
            {
                result = BlogAvatar.CalsaLia.GetAvatarBase64();
                return true;
            }

            if (app.LocalStorage.BlogAvatar != null)
            {
                result = (app.LocalStorage.BlogAvatar).Value.GetAvatarBase64();
                return true;
            }
            else
            {
                result = null;
            }

            return false;

        }

        private static bool TryGetAvatarBase64ByEmail(this string email, out string result)
        {
            // Scans every BlogAvatar value. The email comparison ignores case, and the first value
            // whose EmailAttribute matches wins.
            foreach (var value in Enum.GetValues<BlogAvatar>())
            {
                if (value.TryGetEnumAttribute(out EmailAttribute? emailAttribute))
                {
                    if (emailAttribute!.Value.EqualCaseInsensitive(email))
                    {
                        result = value.GetAvatarBase64();
                        return true;
                    }
                }
            }

            result = null;
            return false;
        }

        public static string GetAvatarBase64(this BlogAvatar avatar)
        {
            // Reads the Base64Attribute on the enum value.
            return avatar.GetEnumAttribute<Base64Attribute>().Value;
        }

        private static BlogAvatar GetRandomAvatar()
        {
            // Picks one of the values with underlying numbers 0 through 5, using a new Random on
            // each call.
            return (BlogAvatar)new Random().Next(0, 6);
        }
    }
}
