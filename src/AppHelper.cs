/*
 * Builds new App states as `with` copies: readers and setters that replace one part of the state,
 * and operations that put a Request<App> into App.Request with a success handler and an error
 * handler, each of which returns a new App. These reducers only describe a request. The dispatcher
 * sends it after the reduction when App.Request has changed, then dispatches the matching handler
 * when the reply comes back. Sign-in and staff handlers chain these setters, so one reply can
 * store a session, queue the user's load and navigate in a single step. Failures end either as an
 * error toast or as form errors in the current page model.
 */
using GraphQL.Client;

namespace calsalia.com.client;

/// <summary>
/// Reducers and readers over the App that pages and helpers share.
/// </summary>
public static class AppHelper
{
    public static Affiliate GetAffiliate(int affiliateId, App app) => app.GetAffiliate(affiliateId);

    public static Subscription GetSubscription(int subscriptionId, App app) => app.GetSubscription(subscriptionId);

    public static bool IsMobile(Screens screen) => screen == Screens.Mobile;

    /// <summary>
    /// Compares by the order of the Screens values, so Tablet and every value below it count;
    /// Tablet also satisfies IsTabletOrWider.
    /// </summary>
    public static bool IsTabletOrMobile(Screens screen) => screen <= Screens.Tablet;

    public static bool IsTabletOrWider(Screens screen) => screen >= Screens.Tablet;

    public static bool IsLaptopOrWider(Screens screen) => screen >= Screens.Laptop;

    /// <summary>
    /// While prerendering, the page is not sent before the task ends; otherwise the task runs on.
    /// </summary>
    public static void WaitIfPrerendering(Task task)
    {
        // Task.Wait blocks the calling thread until the task ends. Outside prerendering the task
        // is not awaited, and this returns at once.
        if (App.IsPrerendering)
            task.Wait();
    }

    /// <summary>
    /// Replaces any toast already waiting. After the next render AppRoot shows it and then
    /// dispatches an event that sets Toast back to null.
    /// </summary>
    public static App AddErrorToast(this App app, string message) => app with { Toast = Toast.Error(message) };

    public static App AddSuccessToast(this App app, string message) => app with { Toast = Toast.Success(message) };

    public static App AddErrorResponseToast(this App app, ErrorGraphQLResponse response) => app.AddErrorToast(response.GetSingleErrorOrUnknown());

    public static App ReplaceCurrentPageModel<T>(this App app, T model) => app with { CurrentPageModel = model };

    /// <summary>
    /// This overload is not an extension, so it is called as AppHelper.ReplaceCurrentPageModel(app,
    /// replace). The stored model goes through VerifyType&lt;T&gt; before replace sees it.
    /// </summary>
    public static App ReplaceCurrentPageModel<T>(App app, Func<T, T> replace) =>
        app with { CurrentPageModel = replace(app.CurrentPageModel.VerifyType<T>()) };

    public static App ReplaceLocalStorage(this App app, LocalStorage localStorage) => app with { LocalStorage = localStorage };

    /// <summary>
    /// Users is keyed by Id, so this adds the user or overwrites the stored user with the same Id.
    /// </summary>
    public static App ReplaceUser(this App app, User user) => app with { Users = app.Users.SetItemById(user) };

    public static App ReplaceModal(this App app, IDialog dialog) => app with { Modal = dialog };

    /// <summary>
    /// Overwrites App.Request outright, unlike LoadCurrentUser and NavigateToProfile, which Merge
    /// into it. RecoverPassword, SignIn and ChangeUser also overwrite it.
    /// </summary>
    public static App ReplaceRequest(this App app, IRequest request) => app with { Request = request };

    /// <summary>
    /// Asks the question in a dialog: Yes closes it and goes on with onYes, Cancel only closes it.
    /// </summary>
    public static App OpenYesNoCancelModal(this App app, string message, Func<App, App> onYes) =>
        app.ReplaceModal(new YesNoCancelDialog(message,
            new Command<App>(x => onYes(x with { Modal = NullDialog.Instance })),
            CloseAppModalCommand.Instance));

    public static User ToUser(this UserResponse response) => response.CopyPropertiesTo<User>();

    /// <summary>
    /// Asks the backend who is logged in, unless nobody is or the user is already known.
    /// </summary>
    public static App LoadCurrentUser(this App app) =>
        !app.IsUserLoggedIn || app.IsCurrentUserResolved
            ? app
            : app with
            {
                Request = app.Request.Merge(new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection("me", "...user")),
                    (response, app) => app.ReplaceUser(response.GetRootQueryResponse().Me.Value.ToUser()) is var loaded
                                       && loaded.Locator is AffiliateDashboardLocator dashboard
                        ? loaded.NavigateToAffiliateDashboard(dashboard)
                        : loaded,
                    (response, app) => app.AddErrorResponseToast(response)))
            };

    /// <summary>
    /// The profile shows the current user and their subscription, and the packages form.
    /// </summary>
    public static App NavigateToProfile(this App app, ILocator locator) =>
        app with
        {
            Locator = locator,
            CurrentPageModel = BindPackageForm.Default,
            Request = app.Request.Merge(new Request<App>(
                new object[] { OperationHelper.WithSelection("me", "...user"), OperationHelper.WithSelection("subscription", "...subscription") }.Merge(),
                (response, s) => s.ReplaceUser(response.GetRootQueryResponse().Me.Value.ToUser()) with
                {
                    Subscriptions = s.Subscriptions.SetItemById(response.GetRootQueryResponse().Subscription.Value)
                },
                (response, s) => s.AddErrorResponseToast(response)))
        };

    /// <summary>
    /// The sign-in operations differ only in the mutation text. Each string argument is embedded
    /// through Quoted(), and SignIn adds the token and user selection. Register and ChangePassword
    /// are not extensions, so app is passed as their first argument.
    /// </summary>
    public static App Register(App app, string email, string password) =>
        app.SignIn($"Register(email: {email.Quoted()}, password: {password.Quoted()})");

    public static App Login(this App app, string email, string password) =>
        app.SignIn($"Login(email: {email.Quoted()}, password: {password.Quoted()})");

    /// <summary>
    /// Goes through SignIn, so a successful change stores the returned session and navigates the
    /// way a login does.
    /// </summary>
    public static App ChangePassword(App app, string email, string oldPassword, string newPassword) =>
        app.SignIn($"ChangePassword(email: {email.Quoted()}, oldPassword: {oldPassword.Quoted()}, newPassword: {newPassword.Quoted()})");

    public static App LoginWithFacebook(this App app, string signedRequest, string email) =>
        app.SignIn($"LoginWithFacebook(signedRequest: {signedRequest.Quoted()}, email: {email.Quoted()})");

    /// <summary>
    /// The backend makes a temporary password and mails the address to set a new one.
    /// </summary>
    public static App RecoverPassword(this App app, string email) =>
        app with
        {
            Request = new Request<App>(OperationHelper.ToMutationWithEmptySelection($"RecoverPassword(email: {email.Quoted()})"),
                (response, app) => app.AddSuccessToast("We have sent you the new password").ReplaceCurrentPageModel(FormErrors.Default),
                (response, app) => app.ReplaceCurrentPageModel(response.GetFormErrors()))
        };

    /// <summary>
    /// A sign-in mutation answers with a session. The session is kept in LocalStorage with the
    /// claims of the user, the user is loaded, and the app goes where the sign-in was asked to
    /// go, or home. The backend's errors go back to the page's form.
    /// </summary>
    private static App SignIn(this App app, string mutation) =>
        app with
        {
            Request = new Request<App>(OperationHelper.ToMutationOperation(OperationHelper.WithSelection(mutation, "token", OperationHelper.WithSelection("user", "...user"))),
                (response, app) =>
                {
                    // The mutation selects token and user, and GetData<SessionResponse> reads both
                    // back from the reply.
                    var session = response.GetData<SessionResponse>();
                    var user = session.User.ToUser();
                    // Only the login and registration locators carry a ReturnTo. From any other
                    // page, or when ReturnTo is null, returnTo is null and the app goes to Home.
                    var returnTo = app.Locator switch
                    {
                        LoginLocator login => login.ReturnTo,
                        RegistrationLocator registration => registration.ReturnTo,
                        _ => null
                    };

                    // The session goes into LocalStorage before LoadCurrentUser runs, so that
                    // check sees the new state and may Merge a `me` query into Request. NavigateTo
                    // then runs on the result. The dispatcher writes the changed LocalStorage to
                    // the browser and sends that queued request with the new state's token.
                    return app.ReplaceLocalStorage(app.LocalStorage with
                        {
                            UserId = user.Id,
                            UserClaims = new UserClaims(user.Role, user.IsAffiliate, user.HasEnterpriseAccount),
                            Token = session.Token
                        })
                        .LoadCurrentUser()
                        .NavigateTo(returnTo ?? NavigationHelper.GetLocator(PageType.Home));
                },
                (response, app) => app.ReplaceCurrentPageModel(response.GetFormErrors()))
        };

    /// <summary>
    /// These staff actions differ only in the mutation with targetUserId and in the toast text.
    /// ChangeUser turns the returned user into the stored one.
    /// </summary>
    public static App ConfirmUserEmail(App app, int userId) =>
        app.ChangeUser($"ConfirmUserEmail(targetUserId: {userId})", "E-mail has been confirmed");

    public static App RegisterAffiliateManually(App app, int userId) =>
        app.ChangeUser($"RegisterAffiliateManually(targetUserId: {userId})", "User has been registered as affiliate");

    public static App EnablePaymentForOtherUsers(App app, int userId) =>
        app.ChangeUser($"EnablePaymentForOtherUsers(targetUserId: {userId})", "Payments for other users have been enabled");

    public static App EnableSmallPayments(App app, int userId) =>
        app.ChangeUser($"EnableSmallPayments(targetUserId: {userId})", "Small payments have been enabled");

    public static App OpenEnterpriseAccount(App app, int userId) =>
        app.ChangeUser($"OpenEnterpriseAccount(targetUserId: {userId})", "Enterprise account has been opened");

    public static App DisableCalsaLiaBalance(App app, int userId) =>
        app.ChangeUser($"DisableCalsaLiaBalance(targetUserId: {userId})", "CalsaLia balance has been disabled");

    /// <summary>
    /// The code joins the promo codes of the user's affiliate; the backend checks the discount.
    /// </summary>
    public static App AddCustomPromoCode(App app, int userId, string promoCodeString, string discount) =>
        app with
        {
            Request = new Request<App>(
                OperationHelper.ToMutationOperation(OperationHelper.WithSelection(
                    $"AddCustomPromoCode(targetUserId: {userId}, promoCodeString: {promoCodeString.Quoted()}, discount: {discount.Quoted()})",
                    OperationHelper.GetSelectionSet(typeof(PromoCode)))),
                (response, s) =>
                {
                    // The new code is stored by its Id in PromoCodes whether or not its
                    // affiliate's list is loaded.
                    var promoCode = response.GetData<PromoCode>();
                    // The affiliate is taken from the stored target user at the time the reply is
                    // reduced.
                    var affiliateId = s.GetUser(userId).AffiliateId;
                    // Without the resolved check, AddOrAddToList would create a one-item list for
                    // an affiliate whose codes were never fetched. In that case the list map is
                    // left as it was.
                    return (s with
                    {
                        PromoCodes = s.PromoCodes.SetItemById(promoCode),
                        AffiliatePromoCodes = s.IsAffiliatePromoCodesResolved(affiliateId)
                            ? s.AffiliatePromoCodes.AddOrAddToList(affiliateId, promoCode)
                            : s.AffiliatePromoCodes
                    }).AddSuccessToast("Promo code has been added");
                },
                (response, x) => x.AddErrorResponseToast(response))
        };

    /// <summary>
    /// The affiliate of the user gets a balance with the given credit.
    /// </summary>
    public static App OpenCalsaLiaBalance(App app, int userId, string maxCredit) =>
        app with
        {
            Request = new Request<App>(
                OperationHelper.ToMutationOperation(OperationHelper.WithSelection(
                    $"OpenCalsaLiaBalance(targetUserId: {userId}, maxCredit: {maxCredit.Quoted()})",
                    "... affiliate",
                    GraphQLHelper.WithSelectionOfType("calsaLiaBalance", typeof(CalsaLiaBalance)))),
                (response, s) =>
                {
                    // The selection asks for the affiliate fragment plus its calsaLiaBalance, so
                    // one reply updates both maps.
                    var affiliate = response.GetData<AffiliateResponse>();
                    // Both parts are copied into client records and stored by Id. The balance is
                    // read through CalsaLiaBalance.Value, so it comes from the same reply.
                    return (s with
                    {
                        Affiliates = s.Affiliates.SetItemById(affiliate.CopyPropertiesTo<Affiliate>()),
                        CalsaLiaBalances = s.CalsaLiaBalances.SetItemById(affiliate.CalsaLiaBalance.Value.CopyPropertiesTo<CalsaLiaBalance>())
                    }).AddSuccessToast("CalsaLia balance has been opened");
                },
                (response, x) => x.AddErrorResponseToast(response))
        };

    /// <summary>
    /// A positive amount adds to the balance and a negative one subtracts from it.
    /// </summary>
    public static App AddSubtractCalsaLiaBalance(App app, int userId, string amount) =>
        app with
        {
            Request = new Request<App>(
                OperationHelper.ToMutationOperation(OperationHelper.WithSelection(
                    $"AddSubtractCalsaLiaBalance(targetUserId: {userId}, amount: {amount.Quoted()})",
                    OperationHelper.GetSelectionSet(typeof(CalsaLiaBalance)))),
                (response, s) => (s with
                {
                    CalsaLiaBalances = s.CalsaLiaBalances.SetItemById(response.GetData<CalsaLiaBalanceResponse>().CopyPropertiesTo<CalsaLiaBalance>())
                }).AddSuccessToast("CalsaLia balance has been changed"),
                (response, x) => x.AddErrorResponseToast(response))
        };

    /// <summary>
    /// A staff mutation that answers with the changed user, which replaces the stored one.
    /// </summary>
    private static App ChangeUser(this App app, string mutation, string successMessage) =>
        app with
        {
            Request = new Request<App>(
                OperationHelper.ToMutationOperation(OperationHelper.WithSelection(mutation, "...user")),
                (response, s) => s.ReplaceUser(response.GetData<UserResponse>().ToUser()).AddSuccessToast(successMessage),
                (response, x) => x.AddErrorResponseToast(response))
        };
}
