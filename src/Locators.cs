namespace calsalia.com.client;

/// <summary>
/// Where the app is: a page and what that page shows. Locators compare by value.
/// </summary>
public interface ILocator
{
}

/// <summary>
/// A page that needs nothing more than its type.
/// </summary>
public record PageLocator(PageType PageType) : ILocator;

[Page(PageType.Login)]
public record LoginLocator(ILocator ReturnTo) : ILocator;

[Page(PageType.Registration)]
public record RegistrationLocator(ILocator ReturnTo) : ILocator;

/// <summary>
/// An article of the manual by its path; a null path is the manual's index article.
/// </summary>
[Page(PageType.Help)]
public record HelpLocator(string ArticlePath) : ILocator
{
    public static ILocator Default { get; } = new HelpLocator((string)null);
}

/// <summary>
/// The address mailed after a password recovery: the e-mail and the temporary password.
/// </summary>
[Page(PageType.SetNewPasswordAfterRecover)]
public record SetNewPasswordAfterRecoverLocator(string Email, string Password) : ILocator;

[Page(PageType.Error)]
public record ErrorLocation(string Message) : ILocator;

[Page(PageType.PurchaseDialog)]
public record PurchaseDialogLocator(SubscriptionLimit Limit) : ILocator;

[Page(PageType.UserAdmin)]
public record UserAdminLocator(int UserId, UserAdminTab Tab, int PageIndex) : ILocator;
