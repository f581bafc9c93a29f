/*
 * Extension methods on App that drive the affiliate dashboard and its forms. None of them sends
 * anything: each returns a new App copy with a Locator, Modal or Request set. Each Request pairs
 * GraphQL query or mutation text with onSuccess and onError reducers, which fold the response into
 * a later App. Navigation merges an affiliate fetch with a query for the chosen tab, and the edit
 * and register forms send mutations whose errors go back to the form that sent them. The URL
 * helpers turn a path and the pageIndex parameter into a dashboard locator.
 */
using GraphQL.Client;
using calsalia.com.client.Common;

namespace calsalia.com.client;
using static GraphQLProtocolHelper;
using static AppHelper;
using static OperationHelper;
using static RequestHelper;
using static GraphQLHelper;
using static PaginationHelper;

public static class AffiliateDashboardHelper
{

    /// <summary>
    /// Users who are not affiliates go to the registration page instead. For everyone else, the
    /// returned App carries the new locator and one request built from the affiliate fetch and the
    /// tab's query.
    /// </summary>
    public static App NavigateToAffiliateDashboard(this App app, AffiliateDashboardLocator locator)
    {
        // This check comes first, so no affiliate query is ever built for a user without an
        // affiliate.
        if (!app.CurrentUser.IsAffiliate)
            return app.NavigateTo(PageType.RegisterAffiliate.GetLocator());
        // The tab reducers below store their results under this captured id. The affiliate-fetch
        // reducer instead reads CurrentAffiliateId from the App it receives.
        var affiliateId = app.CurrentAffiliateId;
        // The fetch runs only when IsCurrentAffiliateResolved is false; otherwise
        // NullRequest.Instance is used. One query yields both the affiliate record, stored by id
        // in Affiliates, and its four counters, stored in AffiliateSummaries under the current
        // affiliate id.
        var fetchAffiliate =
            app.IsCurrentAffiliateResolved == false ?
            new Request<App>(
                   $"affiliate(affiliateId: {app.CurrentAffiliateId})"
                   .WithSelection(
                        """... affiliate""",
                        "unpaidComission",
                        "lifetimeComission",
                        "affiliatedUserCount",
                        "uniqueEntryCount")
                   .ToQueryOperation(),

                   onSuccess: (response, app) =>
                       app with
                       {
                           Affiliates = app.Affiliates.SetItemById(
                          response.GetRootQueryResponse().Affiliate.Value.GetAffiliate()),
                           AffiliateSummaries = app.AffiliateSummaries.SetItem(
                               app.CurrentAffiliateId, response.GetRootQueryResponse().Affiliate.Value.GetAffiliateSummary())
                       },
                   onError: (response, app) => app.AddErrorResponseToast(response)
               ) : NullRequest.Instance;
        // The affiliate fetch is merged with the tab's own query so that both go out with one
        // navigation; the tabs other than Purchases and PromoCodes add only the affiliate fetch.
        return app with
        {
            Locator = locator,
            Request = fetchAffiliate.Merge(
            locator.Tab switch
            {
                AffiliateDashboardTab.Purchases =>
                    new Request<App>(
                $"affiliatedPurchases(affiliateId: {affiliateId}, pageIndex: {locator.PageIndex})"
                .WithSelection(GetSelectionSet(typeof(AffiliatedPurchase)).ToCollectionSpanSelection())
                .ToQueryOperation(),
                        onSuccess: (response, app) =>
                        {
                            // Each returned item is copied into an AffiliatedPurchase. The items
                            // are added by id to the shared AffiliatePurchases list. The span
                            // itself is stored for this affiliate together with locator.PageIndex,
                            // so each page's results are kept with their index.
                            var affiliatedPurchasesSpan = GraphQLHelper.GetRootQueryResponse(response).AffiliatedPurchases.Value
                                   .ConvertItems(item => item.CopyPropertiesTo<AffiliatedPurchase>());
                            return app with
                            {
                                AffiliatePurchases = app.AffiliatePurchases.AddRangeById(affiliatedPurchasesSpan.Items),
                                AffiliatePurchasesByAffiliateId =  app.AffiliatePurchasesByAffiliateId.SetOrAddSpanById(affiliateId, affiliatedPurchasesSpan, locator.PageIndex)
                            };
                        },
                        onError: (response, app) => app.AddErrorResponseToast(response)
                    ),
                AffiliateDashboardTab.PromoCodes =>
                new Request<App>(
                $"promoCodes(affiliateId: {affiliateId})"
                .WithSelection(
                    "promoCodeString",
                    "discount")
                .ToQueryOperation(),
                onSuccess: (response, app) =>
                app with
                {
                    AffiliatePromoCodes = app.AffiliatePromoCodes
                .SetItem(affiliateId, response.GetRootQueryResponse().PromoCodes.Value
                    .ToImmutableList<PromoCode>())
                },
                onError: (response, app) => app.AddErrorResponseToast(response)),
                _ =>
                   NullRequest.Instance
            }
            )
        };
    }


    /// <summary>
    /// The dialog opens prefilled with the affiliate's website, contacts and payout details. On
    /// submit, the input is read from the App's Modal at that moment, so the values typed into the
    /// dialog are what get sent. The cast requires the modal to still be an EditAffiliateDialog. On
    /// success, the dialog closes and the returned affiliate replaces the stored one. On error, the
    /// dialog's errors are replaced; if a different modal is open by then, that modal is kept
    /// unchanged.
    /// </summary>
    public static App OpenEditAffiliateDetailsModal(this App app, Affiliate affiliate) =>
        app with
        {
            Modal = new EditAffiliateDialog(
                 input: new AffiliateFormInput(affiliate.WebsiteUrl, affiliate.Contacts,
                affiliate.PayoutAccount, affiliate.PayoutPaymentSystem),
                errors: FormErrors.Default,
                submitCommand: new Command<App>(app =>
                    app with
                    {
                        Request = new Request<App>(
                        $"PatchAffiliate"
                        .WithArguments(
                            $"affiliateId: {affiliate.Id}",
                            $"properties: {((EditAffiliateDialog)app.Modal).Input.GetPropertyNameValueString()}")
                        .WithSelection("""... affiliate""")
                        .ToMutationOperation(),
                        onSuccess: (response, app) =>
                            app.CloseDialog() with
                            {
                                Affiliates = app.Affiliates
                                .SetItemById(response.GetData<AffiliateResponse>()
                                .CopyPropertiesTo<Affiliate>())
                            },
                        onError: (response, app) =>
                        app with
                        {
                            Modal = app.Modal is EditAffiliateDialog editAffiliateDialog ?
                            editAffiliateDialog.ReplaceErrors(response.GetFormErrors()) :
                            app.Modal
                        })
                    }),
                cancelCommand: CloseAppModalCommand.Instance)
        };

    /// <summary>
    /// The current user becomes an affiliate with the form's details; the claims follow and the
    /// dashboard opens. The backend's errors go back to the page's form.
    /// </summary>
    public static App RegisterAffiliate(this App app, AffiliateFormInput input) =>
        app with
        {
            Request = new Request<App>(
                "RegisterAffiliate"
                .WithArguments($"properties: {input.GetPropertyNameValueString()}")
                .WithSelection("""...user""")
                .ToMutationOperation(),
                onSuccess: (response, app) =>
                {
                    // The claims in local storage are rebuilt from the returned user, so the role,
                    // affiliate flag and enterprise flag match the new user before navigation to
                    // the default dashboard locator.
                    var user = response.GetData<UserResponse>().ToUser();
                    return app.ReplaceUser(user)
                        .ReplaceLocalStorage(app.LocalStorage with { UserClaims = new UserClaims(user.Role, user.IsAffiliate, user.HasEnterpriseAccount) })
                        .NavigateTo(AffiliateDashboardLocator.Default);
                },
                onError: (response, app) => app.ReplaceCurrentPageModel(response.GetFormErrors()))
        };

    /// <summary>
    /// Dialogs are immutable, so new errors mean a new dialog that keeps the same input and both
    /// commands.
    /// </summary>
    public static EditAffiliateDialog ReplaceErrors(this EditAffiliateDialog dialog, FormErrors errors) =>
        new EditAffiliateDialog(dialog.Input, errors, dialog.SubmitCommand, dialog.CancelCommand);

    /// <summary>
    /// Works the same way as the edit-dialog overload: a new instance with the same input and
    /// commands.
    /// </summary>
    public static RegisterAffiliateDialog ReplaceErrors(this RegisterAffiliateDialog dialog, FormErrors errors) =>
        new RegisterAffiliateDialog(dialog.Input, errors, dialog.SubmitCommand, dialog.CancelCommand);

    /// <summary>
    /// Closing sets NullDialog.Instance rather than null, so Modal always holds a dialog object.
    /// </summary>
    public static App CloseDialog(this App app) => app with { Modal = NullDialog.Instance };

    /// <summary>
    /// The first path segment picks the tab, and Home is used when there is no segment. A missing
    /// or non-integer pageIndex gives 0. For example, a first segment of Purchases with pageIndex 2
    /// gives (Purchases, 2).
    /// </summary>
    public static AffiliateDashboardLocator GetAffiliateDashboardLocator(this Url url) =>
        new AffiliateDashboardLocator(url.Paths.Count > 0 ? url.Paths[0].ParseEnum<AffiliateDashboardTab>() : AffiliateDashboardTab.Home,
        url.TryGetParameterValue("pageIndex", out int pageIndex) ? pageIndex : 0);

    /// <summary>
    /// Unlike GetAffiliateDashboardLocator, a first segment that fails to parse also falls back to
    /// Home here.
    /// </summary>
    static AffiliateDashboardTab GetTab(this Url url) =>
        url.Paths.IsEmpty || !url.Paths[0].TryParseEnum<AffiliateDashboardTab>(out var value) ? AffiliateDashboardTab.Home : value;
    public static Affiliate GetAffiliate(this AffiliateResponse response) => response.CopyPropertiesTo<Affiliate>();

    /// <summary>
    /// Reads .Value of the four counters that the affiliate query in NavigateToAffiliateDashboard
    /// selects, in the order the AffiliateSummary constructor takes them.
    /// </summary>
    public static AffiliateSummary GetAffiliateSummary(this AffiliateResponse response) =>
        new AffiliateSummary(response.UnpaidComission.Value, response.LifetimeComission.Value, response.AffiliatedUserCount.Value, response.UniqueEntryCount.Value);

    /// <summary>
    /// Default locators start at the first page, index 0, as a URL without pageIndex does.
    /// </summary>
    public static AffiliateDashboardLocator GetDefaultLocator(this AffiliateDashboardTab tab) => new AffiliateDashboardLocator(tab, 0);
}
