/*
 * Serves the user admin page by reading the user id, page index, user and affiliate from the
 * cascaded App through the current locator, and builds or dispatches locators for the same user on
 * another tab.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;

namespace calsalia.com.client.Pages.Admin;

[Page(PageType.UserAdmin)]
public partial class UserAdminPage : BaseComponent
{
    [CascadingParameter]
    public App App { get; set; } = default!;
    public int UserId => this.Locator.UserId;
    [Inject]
    private IStringLocalizer<AdminPage> Loc { get; set; } = default!;
    /// <summary>
    /// Every derived property goes through this, so each access reads App.Locator afresh rather
    /// than a stored copy.
    /// </summary>
    public UserAdminLocator Locator => Verification.VerifyType<UserAdminLocator>(App.Locator);
    public bool IsUserResolved => App.IsUserResolved(this.UserId);
    /// <summary>
    /// Short-circuits, so User and its AffiliateId are only read once the user is resolved.
    /// </summary>
    public bool IsAffiliateResolved => IsUserResolved && App.IsAffiliateResolved(User.AffiliateId);
    public User User => App.GetUser(this.UserId);
    public int PageIndex => Locator.PageIndex;
    public Affiliate Affiliate => App.GetAffiliate(User.AffiliateId);
    /// <summary>
    /// Keeps the current UserId; pageIndex defaults to 0, so a tab switch starts at the first page.
    /// </summary>
    public void NavigateTo(UserAdminTab tab, int pageIndex = 0) => DispatchCommand(app => AdminHelper.NavigateToUserAdmin(app, new UserAdminLocator(UserId, tab, pageIndex)));
    public UserAdminLocator GetTabLocator(UserAdminTab tab, int pageIndex = 0) => new UserAdminLocator(UserId, tab, pageIndex);
}
