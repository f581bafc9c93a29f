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

    public static bool IsTabletOrMobile(Screens screen) => screen <= Screens.Tablet;

    public static bool IsTabletOrWinder(Screens screen) => screen >= Screens.Tablet;

    public static bool IsLaptopOrWider(Screens screen) => screen >= Screens.Laptop;

    /// <summary>
    /// While prerendering, the page is not sent before the task ends; otherwise the task runs on.
    /// </summary>
    public static void WaitIfPrerendering(Task task)
    {
        if (App.IsPrerendering)
            task.Wait();
    }

    public static App AddErrorToast(this App app, string message) => app with { Toast = Toast.Error(message) };

    public static App AddSuccessToast(this App app, string message) => app with { Toast = Toast.Success(message) };

    public static App AddErrorResponseToast(this App app, ErrorGraphQLResponse response) => app.AddErrorToast(response.GetSingleErrorOrUnknown());

    public static App ReplaceCurrentPageModel<T>(this App app, T model) => app with { CurrentPageModel = model };

    public static App ReplaceCurrentPageModel<T>(App app, Func<T, T> replace) =>
        app with { CurrentPageModel = replace(app.CurrentPageModel.VerifyType<T>()) };

    public static App ReplaceLocalStorage(this App app, LocalStorage localStorage) => app with { LocalStorage = localStorage };
}
