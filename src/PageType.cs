/*
 * Lists the app's pages, zero-based in order. The attributes mark which pages are tied to a
 * signed-in user, an affiliate or a manager, and the other pages carry no such mark.
 */
using calsalia.com.client;

public enum PageType {
    NotFound,
    Home,
    Purchase,
    [AuthorizeUser]
    PurchaseDialog,
    [AuthorizeUser]
    SubscriptionCheckout,
    [AuthorizeUser]
    Profile,
    [AuthorizeAffiliate]
    AffiliateDashboard,
    [AuthorizeUser]
    RegisterAffiliate,
    [AuthorizeManager]
    Admin,
    [AuthorizeManager]
    UserAdmin,
    Login,
    Help,
    AboutUs,
    Blog,
    BlogArticle,
    BlogCategories,
    BlogTopics,
    BlogAuthors,
    RecoverPassword,
    [AuthorizeUser]
    ChangePassword,
    SetNewPasswordAfterRecover,
    Registration,
    Error
}
