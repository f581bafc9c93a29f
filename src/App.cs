/*
 * Holds the client's whole application state as one record: session data, navigation, UI handles,
 * and caches of server data. Entities sit in id-keyed dictionaries, while per-user, per-affiliate
 * or per-balance PagedCollection<int> indexes hold only ids. Reading a page therefore means
 * finding the index, then mapping each id through the matching entity dictionary. Most caches pair
 * a check that returns false on a miss with an accessor that throws on a miss, so callers check
 * before reading. Default supplies the empty starting state, and blog data is filtered by the
 * current Language.
 */
using System.Collections.Immutable;
using CSharpSerializer;
using GraphQL.Client;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using calsalia.com.client.Pages;
using calsalia.com.client.Press;
using static calsalia.com.client.NavigationHelper;
namespace calsalia.com.client;

/// <summary>
/// Positional record, so its properties are init-only and a changed state is a new instance, for
/// example from a with expression. Logger, Request, Screen and Dispatcher carry
/// SerializationIgnore, so they are left out when the record is serialized; the caches, Resolvable
/// values and the rest are kept. Blog articles and comments are keyed by (articleId, Language), so
/// entries for several languages can coexist while the accessors below only see the current
/// Language.
/// </summary>
public record App(
    LocalStorage LocalStorage,
    Language Language,
    [property: SerializationIgnore] ILogger Logger,
    [property: SerializationIgnore] IRequest Request,
    ILocator Locator,
    object CurrentPageModel,
    Toast Toast,
    IDialog Modal,
    [property: SerializationIgnore] Screens? Screen,
    [property: SerializationIgnore] AppDispatcher Dispatcher,
    ImmutableDictionary<int, User> Users,
    ImmutableDictionary<int, Subscription> Subscriptions,
    ImmutableDictionary<int, SubscriptionPayment> SubscriptionPayments,
    ImmutableDictionary<int, SubscriptionOrder> SubscriptionOrders,
    ImmutableDictionary<int, SubscriptionExtension> SubscriptionExtensions,
    ImmutableDictionary<int, SubscriptionFreeze> SubscriptionFreezes,
    ImmutableDictionary<int, SubscriptionRefund> SubscriptionRefunds,
    ImmutableDictionary<int, CalsaLiaBalance> CalsaLiaBalances,
    ImmutableDictionary<int, CalsaLiaBalanceTransaction> CalsaLiaBalanceTransactions,
    ImmutableDictionary<int, Affiliate> Affiliates,
    ImmutableDictionary<int, AffiliateSummary> AffiliateSummaries,
    ImmutableDictionary<int, AffiliatePayout> AffiliatePayouts,
    ImmutableDictionary<int, AffiliatedPurchase> AffiliatePurchases,
    ImmutableDictionary<int, AffiliateEntry> AffiliateEntries,
    ImmutableDictionary<int, ImmutableList<PromoCode>> AffiliatePromoCodes,
    ImmutableDictionary<int, PromoCode> PromoCodes,
    ImmutableDictionary<int, PagedCollection<int>> SubscriptionPaymentsByUserId,
    ImmutableDictionary<int, PagedCollection<int>> SubscriptionOrdersByUserId,
    ImmutableDictionary<int, PagedCollection<int>> SubscriptionExtensionsByUserId,
    ImmutableDictionary<int, PagedCollection<int>> SubscriptionFreezesByUserId,
    ImmutableDictionary<int, PagedCollection<int>> SubscriptionRefundsByUserId,
    ImmutableDictionary<int, PagedCollection<int>> AffiliatePurchasesByAffiliateId,
    ImmutableDictionary<int, PagedCollection<int>> AffiliatePayoutsByAffiliateId,
    ImmutableDictionary<int, PagedCollection<int>> AffiliateEntriesByAffiliateId,
    ImmutableDictionary<int, PagedCollection<int>> CalsaLiaBalanceTransactionByBalanceId,
    ImmutableDictionary<string, IPromoCodeStatus> PromoCodeStatuses,
    ImmutableDictionary<string, ITargetUserStatus> TargetUserStatuses,
    ImmutableDictionary<PaymentSystem, Fee> PaymentSystemFees,
    ImmutableDictionary<SubscriptionLimit, SubscriptionPrice> SubscriptionPrices,
    Resolvable<decimal> EurToUsdRate,
    Resolvable<Fee> VatFee,
    Resolvable<Promotion> ActivePromotion,
    Resolvable<ManualContents> ManualContents,
    ImmutableDictionary<string, Markup> ManualArticles,
    ImmutableDictionary<Language, Blog> Blogs,
    ImmutableDictionary<(string articleId, Language language), Markup> BlogArticles,
    ImmutableDictionary<(string articleId, Language language), ImmutableList<BlogComment>> BlogComments,
    ImmutableList<FantasyPokerSeat> FantasyPokerSeats
    )
{
    public const string DownloadLinkWindows = "https://downloads.example/installer/Installer.exe";
    public const string DownloadLinkMacOS = "https://downloads.example/installer/Installer.dmg";
    public const string LiveChatLink = "LiveChat";
    public const int PageSize = 25;

    /// <summary>
    /// This variable is used during Prerendering. There is no way getting the prerendering state in component
    /// during  OnInitialize method
    /// </summary>
    public static bool IsPrerendering;
    // Each read builds a new App holding the starting state. All caches are empty, every
    // Resolvable is unresolved, the locator is the home page and the language is English.
    // NullLogger, NullRequest and NullDialog fill the service slots, so IsRequesting starts false.
    // Screen, Dispatcher, CurrentPageModel and Toast start null. FantasyPokerSeats is the one
    // value filled by an outside call, and that call is made again on every read.
    public static App Default
    {
        get
        {
            var localStorage = LocalStorage.Default;
            var language = Language.English;
            var logger = NullLogger.Instance;
            var request = NullRequest.Instance;
            var locator = NavigationHelper.GetLocator(PageType.Home);
            var screen = null as Screens?;
            var users = ImmutableDictionary<int, User>.Empty;
            var subscriptions = ImmutableDictionary<int, Subscription>.Empty;
            var subscriptionPayments = ImmutableDictionary<int, SubscriptionPayment>.Empty;
            var subscriptionOrders = ImmutableDictionary<int, SubscriptionOrder>.Empty;
            var subscriptionExtensions = ImmutableDictionary<int, SubscriptionExtension>.Empty;
            var subscriptionFreezes = ImmutableDictionary<int, SubscriptionFreeze>.Empty;
            var balanceTransactions = ImmutableDictionary<int, CalsaLiaBalanceTransaction>.Empty;
            var affiliates = ImmutableDictionary<int, Affiliate>.Empty;
            var affiliateSummaries = ImmutableDictionary<int, AffiliateSummary>.Empty;
            var affiliatePayouts = ImmutableDictionary<int, AffiliatePayout>.Empty;
            var affiliatePurchases = ImmutableDictionary<int, AffiliatedPurchase>.Empty;
            var affiliateEntries = ImmutableDictionary<int, AffiliateEntry>.Empty;
            var affiliatePromoCodes = ImmutableDictionary<int, ImmutableList<PromoCode>>.Empty;
            var balanceIdToTransactionIds = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var promoCodeStatuses = ImmutableDictionary<string, IPromoCodeStatus>.Empty;
            var targetUserStatuses = ImmutableDictionary<string, ITargetUserStatus>.Empty;
            var dispatcher = null as AppDispatcher;
            var fees = ImmutableDictionary<PaymentSystem, Fee>.Empty;
            var prices = ImmutableDictionary<SubscriptionLimit, SubscriptionPrice>.Empty;
            var eurToUsdRate = Resolvable<decimal>.Unresolved;
            var vatFee = Resolvable<Fee>.Unresolved;
            var activePromotion = Resolvable<Promotion>.Unresolved;
            var promoCodes = ImmutableDictionary<int, PromoCode>.Empty;
            var subscriptionRefunds = ImmutableDictionary<int, SubscriptionRefund>.Empty;
            var calsaLiaBalances = ImmutableDictionary<int, CalsaLiaBalance>.Empty;
            var affiliatePurchasesByAffiliateId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var affiliatePayoutsByAffiliateId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var affiliateEntriesByAffiliateId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var subscriptionPaymentsByUserId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var subscriptionOrdersByUserId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var subscriptionExtensionsByUserId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var subscriptionFreezesByUserId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var subscriptionRefundsByUserId = ImmutableDictionary<int, PagedCollection<int>>.Empty;
            var currentPageModel = null as object;
            var toast = null as Toast;
            var modal = NullDialog.Instance;
            var manualContents = Resolvable<ManualContents>.Unresolved;
            var manualArticles = ImmutableDictionary<string, Markup>.Empty;
            var blogs = ImmutableDictionary<Language, Blog>.Empty;
            var blogArticles = ImmutableDictionary<(string articleId, Language language), Markup>.Empty;
            var blogComments = ImmutableDictionary<(string articleId, Language language), ImmutableList<BlogComment>>.Empty;

            // Arguments are positional and must follow the record's parameter order. Several
            // neighbours share the type ImmutableDictionary<int, PagedCollection<int>>, so
            // swapping two of them still compiles. balanceIdToTransactionIds fills
            // CalsaLiaBalanceTransactionByBalanceId.
            return new App(
                localStorage,
                language,
                logger,
                request,
                locator,
                currentPageModel,
                toast,
                modal,
                screen,
                dispatcher,
                users,
                subscriptions,
                subscriptionPayments,
                subscriptionOrders,
                subscriptionExtensions,
                subscriptionFreezes,
                subscriptionRefunds,
                calsaLiaBalances,
                balanceTransactions,
                affiliates,
                affiliateSummaries,
                affiliatePayouts,
                affiliatePurchases,
                affiliateEntries,
                affiliatePromoCodes,
                promoCodes,
                subscriptionPaymentsByUserId,
                subscriptionOrdersByUserId,
                subscriptionExtensionsByUserId,
                subscriptionFreezesByUserId,
                subscriptionRefundsByUserId,
                affiliatePurchasesByAffiliateId,
                affiliatePayoutsByAffiliateId,
                affiliateEntriesByAffiliateId,
                balanceIdToTransactionIds,
                promoCodeStatuses,
                targetUserStatuses,
                fees,
                prices,
                eurToUsdRate,
                vatFee,
                activePromotion,
                manualContents,
                manualArticles,
                blogs,
                blogArticles,
                blogComments,
                FantasyPoker.GetRandomSeats().ToImmutableList()
            );
        }
    }

    public App Verify()
    {
        return this;
    }

    // Recomputed on every read from Locator and Language, so it always follows the current
    // navigation state.
    public string CurrentUrl => GetRootUrl(Locator, Language);
    public UserClaims UserClaims => LocalStorage.UserClaims;
    public Role Role => UserClaims.Role;
    // A UserId of 0 is read as "nobody logged in" by IsUserLoggedIn below.
    public int UserId => LocalStorage.UserId;
    // Compares by type against NullRequest, the placeholder Default installs; any other request
    // object makes this true.
    public bool IsRequesting => Request is not NullRequest;
    public PageType PageType => GetPage(Locator);
    public bool IsUserLoggedIn => UserId != 0;
    public bool IsCurrentUserResolved => IsUserResolved(UserId);
    // Throws InvalidOperationException whenever Users has no entry for UserId. That covers a
    // logged-in user whose record has not been loaded yet. It also covers the logged-out case,
    // UserId 0, unless a user is cached under id 0. Guard with IsCurrentUserResolved.
    public User CurrentUser
    {
        get
        {
            bool result = TryGetUser(UserId, out var user);

            if (!result)
            {
                throw new InvalidOperationException("Failed to get current user");
            }
            
            return user;
        }
    }
    // Goes through CurrentUser, so it throws in the same cases.
    public int CurrentAffiliateId => CurrentUser.AffiliateId;

    public Affiliate GetCurrentAffiliate()
    {
        return AppHelper.GetAffiliate(CurrentUser.AffiliateId, this);
    }

    // Two failure points, both InvalidOperationException: CurrentAffiliateId throws for an
    // uncached current user, then the summary lookup throws when AffiliateSummaries lacks that
    // affiliate id.
    public AffiliateSummary GetCurrentAffiliateSummary()
    {
        if (!AffiliateSummaries.TryGetValue(CurrentAffiliateId, out var summary))
        {
            throw new InvalidOperationException("Current affiliate summary is not resolved");
        }
        
        return summary;
    }

    // Short-circuits left to right. A logged-out user yields false without touching CurrentUser. A
    // logged-in user who is not in Users makes CurrentUser throw instead of returning false.
    public bool IsCurrentAffiliateResolved => IsUserLoggedIn && CurrentUser.IsAffiliate && IsAffiliateResolved(CurrentUser.AffiliateId);
    // Does not throw for an uncached user: ContainsSubscription uses TryGetUser, so a missing user
    // gives false.
    public bool IsCurrentUserSubscriptionResolved => IsUserLoggedIn && ContainsSubscription(UserId);
    // Reads CurrentAffiliateId, so it throws when the current user is not resolved. Check
    // IsCurrentUserResolved first.
    public bool IsCurrentAffiliatePurchasesResolved => IsAffiliatePurchasesResolved(CurrentAffiliateId);
    public bool IsAffiliateResolved(int affiliateId) => Affiliates.ContainsKey(affiliateId);
    public bool IsAffiliatePromoCodesResolved(int affiliateId) => AffiliatePromoCodes.ContainsKey(affiliateId);
    // Converts the affiliate's whole paged id list, not a single page. The dictionary index throws
    // KeyNotFoundException when the affiliate's purchase index is not cached. Each id the
    // converter looks up must be present in AffiliatePurchases, or that lookup throws too.
    public PagedCollection<AffiliatedPurchase> GetAffiliatePurchases(int affiliateId)
    {
        return AffiliatePurchasesByAffiliateId[affiliateId].ConvertItems(purchaseId => AffiliatePurchases[purchaseId]);
    }
    
    // The guard proves that Users holds the user and that Subscriptions holds its non-zero
    // SubscriptionId. So the GetSubscription call below cannot reach its own throw.
    public Subscription GetCurrentUserSubscription()
    {
        if (!IsCurrentUserSubscriptionResolved)
        {
            throw new InvalidOperationException("User subscription is not resolved");
        }
        
        return GetSubscription(CurrentUser.SubscriptionId);
    }
    public bool IsSubscriptionPriceResolved(SubscriptionLimit limit)
    {
        return SubscriptionPrices.ContainsKey(limit);
    }
    public bool IsUserResolved(int userId) => Users.ContainsKey(userId);
    // GetUser throws InvalidOperationException for an uncached user before the subscription lookup
    // runs.
    public Subscription GetUserSubscription(int userId)
    {
        var user = GetUser(userId);
        
        return AppHelper.GetSubscription(user.SubscriptionId, this);
    }
    
    // Unlike ContainsSubscription, this does not exclude a SubscriptionId of 0; it only asks
    // whether Subscriptions has that key. GetUser here cannot throw, because && runs it only after
    // IsUserResolved is true.
    public bool IsUserSubscriptionResolved(int userId)
    {
        return IsUserResolved(userId) && Subscriptions.ContainsKey(GetUser(userId).SubscriptionId);
    }
    
    // Throwing counterpart of TryGetUser; the message carries the id that was missing.
    public User GetUser(int userId)
    {
        if (!TryGetUser(userId, out var result))
        {
            throw new InvalidOperationException($"User with id = {userId} is not resolved");
        }

        return result;
    }
    
    // Non-throwing lookup shared by CurrentUser, GetUser and ContainsSubscription.
    public bool TryGetUser(int userId, out User user)
    {
        return Users.TryGetValue(userId, out user);
    }

    public bool TryGetAffiliate(int affiliateId, out Affiliate result)
    {
        return Affiliates.TryGetValue(affiliateId, out result);
    }
    public bool TryGetAffiliateSummary(int affiliateId, out AffiliateSummary result)
    {
        return AffiliateSummaries.TryGetValue(affiliateId, out result);
    }

    // Throwing counterpart of TryGetAffiliate; use IsAffiliateResolved or TryGetAffiliate to test
    // first.
    public Affiliate GetAffiliate(int affiliateId)
    {
        if (!TryGetAffiliate(affiliateId, out var result))
        {
            throw new InvalidOperationException($"Affiliate with id = {affiliateId} not found in the storage");
        }
        
        return result;
    }
    
    // Three checks in order: the user is cached, its SubscriptionId is not 0, and that
    // subscription is cached. Example: a cached user with SubscriptionId 0 gives false even if
    // Subscriptions happens to contain key 0.
    public bool ContainsSubscription(int userId)
    {
        return TryGetUser(userId, out var user) && user.SubscriptionId != 0 && Subscriptions.ContainsKey(user.SubscriptionId);
    }
    
    // A miss throws InvalidOperationException naming the id, not the KeyNotFoundException a direct
    // index would give.
    public Subscription GetSubscription(int subscriptionId)
    {
        if (!Subscriptions.TryGetValue(subscriptionId, out var result))
        {
            throw new InvalidOperationException($"Subscription with id {subscriptionId} isn't resolved");
        }

        return result;
    }

    // Matching check is IsSubscriptionPriceResolved with the same limit.
    public SubscriptionPrice GetSubscriptionPrice(SubscriptionLimit limit)
    {
        if (!SubscriptionPrices.TryGetValue(limit, out var result))
        {
            throw new InvalidOperationException($"Subscription price of {limit} isn't resolved");
        }
        
        return result;
    }

    // There is no paired check method here, so test PaymentSystemFees.ContainsKey before calling.
    public Fee GetPaymentSystemFee(PaymentSystem system)
    {
        if (!PaymentSystemFees.TryGetValue(system, out var result))
        {
            throw new InvalidOperationException($"{system} fee is not resolved");
        }
        
        return result;
    }

    // Uses TryGetValue first, so a user with no cached payment index gives false rather than
    // KeyNotFoundException. PagedCollection.IsPageResolved is asked only when the index exists.
    // The same shape repeats for orders, extensions, freezes, refunds, affiliate purchases and
    // payouts.
    public bool IsUserSubscriptionPaymentPageResolved(int userId, int pageIndex)
    {
        return SubscriptionPaymentsByUserId.TryGetValue(userId, out var paged) && paged.IsPageResolved(pageIndex);
    }

    // True once the user's payment index exists at all; it says nothing about whether a given page
    // is loaded.
    public bool IsUserSubscriptionPaymentsResolved(int userId)
    {
        return SubscriptionPaymentsByUserId.ContainsKey(userId);
    }
    
    // Indexes directly: KeyNotFoundException unless IsUserSubscriptionPaymentsResolved is true.
    public PagedCollection<int> GetUserSubscriptionPaymentIds(int userId)
    {
        return SubscriptionPaymentsByUserId[userId];
    }

    // Two-step read. The user's id list is indexed by page, then each id is mapped through
    // SubscriptionPayments into a new list. Example: if page 1 holds ids 40 and 41 but 41 is not
    // in SubscriptionPayments, the call throws KeyNotFoundException. Check
    // IsUserSubscriptionPaymentPageResolved and cache the entities first.
    public ImmutableList<SubscriptionPayment> GetUserSubscriptionPayments(int userId, int pageIndex)
    {
        return SubscriptionPaymentsByUserId[userId][pageIndex].MapToImmutableList(paymentId => SubscriptionPayments[paymentId]);
    }

    public bool IsUserSubscriptionOrdersPageResolved(int userId, int pageIndex)
    {
        return SubscriptionOrdersByUserId.TryGetValue(userId, out var paged) && paged.IsPageResolved(pageIndex);
    }

    public bool IsUserSubscriptionOrdersResolved(int userId)
    {
        return SubscriptionOrdersByUserId.ContainsKey(userId);
    }
    
    // Indexes directly; check IsUserSubscriptionOrdersResolved first.
    public PagedCollection<int> GetUserSubscriptionOrderIds(int userId)
    {
        return SubscriptionOrdersByUserId[userId];
    }

    // Same two-step read as the payments version; every order id on the page must already be
    // cached in SubscriptionOrders.
    public ImmutableList<SubscriptionOrder> GetUserSubscriptionOrders(int userId, int pageIndex)
    {
        return SubscriptionOrdersByUserId[userId][pageIndex].MapToImmutableList(orderId => SubscriptionOrders[orderId]);
    }

    public bool IsUserSubscriptionExtensionPageResolved(int userId, int pageIndex)
    {
        return SubscriptionExtensionsByUserId.TryGetValue(userId, out var paged) && paged.IsPageResolved(pageIndex);
    }

    public bool IsUserSubscriptionExtensionsResolved(int userId)
    {
        return SubscriptionExtensionsByUserId.ContainsKey(userId);
    }
    
    // Indexes directly; check IsUserSubscriptionExtensionsResolved first.
    public PagedCollection<int> GetUserSubscriptionExtensionIds(int userId)
    {
        return SubscriptionExtensionsByUserId[userId];
    }

    // Page of ids mapped through SubscriptionExtensions; a missing user index or a missing
    // extension id throws KeyNotFoundException.
    public ImmutableList<SubscriptionExtension> GetUserSubscriptionExtensions(int userId, int pageIndex)
    {
        return SubscriptionExtensionsByUserId[userId][pageIndex].MapToImmutableList(extensionId => SubscriptionExtensions[extensionId]);
    }

    public bool IsUserSubscriptionFreezePageResolved(int userId, int pageIndex)
    {
        return SubscriptionFreezesByUserId.TryGetValue(userId, out var paged) && paged.IsPageResolved(pageIndex);
    }

    public bool IsUserSubscriptionFreezesResolved(int userId)
    {
        return SubscriptionFreezesByUserId.ContainsKey(userId);
    }
    
    public PagedCollection<int> GetUserSubscriptionFreezesIds(int userId)
    {
        return SubscriptionFreezesByUserId[userId];
    }

    // Page of ids mapped through SubscriptionFreezes; each id on the page must be cached there.
    public ImmutableList<SubscriptionFreeze> GetUserSubscriptionFreezes(int userId, int pageIndex)
    {
        return SubscriptionFreezesByUserId[userId][pageIndex].MapToImmutableList(freezeId => SubscriptionFreezes[freezeId]);
    }

    public bool IsUserSubscriptionRefundPageResolved(int userId, int pageIndex)
    {
        return SubscriptionRefundsByUserId.TryGetValue(userId, out var paged) && paged.IsPageResolved(pageIndex);
    }

    public bool IsUserSubscriptionRefundsResolved(int userId)
    {
        return SubscriptionRefundsByUserId.ContainsKey(userId);
    }
    
    public PagedCollection<int> GetUserSubscriptionRefundIds(int userId)
    {
        return SubscriptionRefundsByUserId[userId];
    }

    // Page of ids mapped through SubscriptionRefunds; a missing user index or refund id throws
    // KeyNotFoundException.
    public ImmutableList<SubscriptionRefund> GetUserSubscriptionRefunds(int userId, int pageIndex)
    {
        return SubscriptionRefundsByUserId[userId][pageIndex].MapToImmutableList(refundId => SubscriptionRefunds[refundId]);
    }

    // Only confirms that the affiliate's purchase index exists; IsAffiliatePurchasePageResolved
    // checks a single page.
    public bool IsAffiliatePurchasesResolved(int affiliateId)
    {
        return AffiliatePurchasesByAffiliateId.ContainsKey(affiliateId);
    }
    public bool IsAffiliatePurchasePageResolved(int affiliateId, int pageIndex)
    {
        return AffiliatePurchasesByAffiliateId.TryGetValue(affiliateId, out var paged) && paged.IsPageResolved(pageIndex);
    }
    public PagedCollection<int> GetAffiliatePurchaseIds(int affiliateId)
    {
        return AffiliatePurchasesByAffiliateId[affiliateId];
    }
    // Per-page overload: only the ids on pageIndex are mapped, each through AffiliatePurchases.
    public ImmutableList<AffiliatedPurchase> GetAffiliatePurchases(int affiliateId, int pageIndex) 
    {
        return AffiliatePurchasesByAffiliateId[affiliateId][pageIndex].MapToImmutableList(purchaseId => AffiliatePurchases[purchaseId]);
    }
    
    // Index-level check only; use IsAffiliatePayoutPageResolved for a specific page.
    public bool IsAffiliatePayoutsResolved(int affiliateId)
    {
        return AffiliatePayoutsByAffiliateId.ContainsKey(affiliateId);
    }
    public bool IsAffiliatePayoutPageResolved(int affiliateId, int pageIndex)
    {
        return AffiliatePayoutsByAffiliateId.TryGetValue(affiliateId, out var paged) && paged.IsPageResolved(pageIndex);
    }
    public PagedCollection<int> GetAffiliatePayoutIds(int affiliateId)
    {
        return AffiliatePayoutsByAffiliateId[affiliateId];
    }
    // Page of ids mapped through AffiliatePayouts; every id on the page must be cached there.
    public ImmutableList<AffiliatePayout> GetAffiliatePayouts(int affiliateId, int pageIndex) 
    {
        return AffiliatePayoutsByAffiliateId[affiliateId][pageIndex].MapToImmutableList(payoutId => AffiliatePayouts[payoutId]);
    }

    // Promo codes are kept as one unpaged list per affiliate. The dictionary is indexed directly,
    // so call IsAffiliatePromoCodesResolved first or a miss throws KeyNotFoundException.
    public ImmutableList<PromoCode> GetAffiliatePromoCodes(int affiliateId)
    {
        return AffiliatePromoCodes[affiliateId];
    }

    public bool IsCalsaLiaBalanceResolved(int id)
    {
        return CalsaLiaBalances.ContainsKey(id);
    }
    
    // Throws KeyNotFoundException unless IsCalsaLiaBalanceResolved returned true.
    public CalsaLiaBalance GetCalsaLiaBalance(int id)
    {
        return CalsaLiaBalances[id];
    }
    
    // Index-level check; it must be true before the page check below is safe to call.
    public bool IsCalsaLiaBalanceTransactionsResolved(int balanceId)
    {
        return CalsaLiaBalanceTransactionByBalanceId.ContainsKey(balanceId);
    }

    // This indexes the dictionary directly instead of using TryGetValue. Call it only after
    // IsCalsaLiaBalanceTransactionsResolved returns true, or a missing balance id throws
    // KeyNotFoundException.
    public bool IsCalsaLiaBalanceTransactionPageResolved(int balanceId, int pageIndex)
    {
        return CalsaLiaBalanceTransactionByBalanceId[balanceId].IsPageResolved(pageIndex);
    }
    
    // Indexes directly, with the same precondition as the page check above.
    public PagedCollection<int> GetCalsaLiaBalanceTransactionIds(int balanceId)
    {
        return CalsaLiaBalanceTransactionByBalanceId[balanceId];
    }
    
    // Every transaction id on the page must be present in CalsaLiaBalanceTransactions.
    public ImmutableList<CalsaLiaBalanceTransaction> GetCalsaLiaBalanceTransactions(int balanceId, int pageIndex)
    {
        return CalsaLiaBalanceTransactionByBalanceId[balanceId][pageIndex].MapToImmutableList(id => CalsaLiaBalanceTransactions[id]);
    }
    
    // Direct index, so a miss throws KeyNotFoundException rather than the
    // InvalidOperationException used by GetSubscription and GetUser.
    public SubscriptionOrder GetSubscriptionOrder(int orderId)
    {
        return SubscriptionOrders[orderId];
    }
    
    // Direct index into PromoCodes; a missing id throws KeyNotFoundException.
    public PromoCode GetPromoCode(int promoCodeId)
    {
        return PromoCodes[promoCodeId];
    }

    // Reflects the Resolvable's own flag; ManualContents.Value is read only after this is true.
    public bool IsManualContentsResolved => ManualContents.IsResolved;
    // A null articleId stands for the manual's index article. In that case ManualContents must be
    // resolved first, then the method recurses with IndexArticleId. Example: null with contents
    // unresolved returns false without touching Value. Null with contents resolved and
    // IndexArticleId "intro" returns whether ManualArticles has "intro".
    public bool IsManualArticleResolved(string? articleId)
    {
        if (articleId is null)
        {
            return IsManualContentsResolved && IsManualArticleResolved(ManualContents.Value.IndexArticleId);
        }
        
        return ManualArticles.ContainsKey(articleId);
    }

    // Manual articles are keyed by id alone, with no language in the key, unlike blog articles.
    public Markup GetManualArticleMarkup(string articleId)
    {
        if (!ManualArticles.TryGetValue(articleId, out var result))
        {
            throw new InvalidOperationException($"Manual article with id {articleId} is not resolved");
        }
        
        return result;
    }

    // Blogs are stored per Language; after Language changes, a blog cached for another language
    // does not count as resolved.
    public bool IsBlogResolved => Blogs.ContainsKey(Language);

    // The key pairs the id with the current Language, so an article cached in one language is not
    // found in another.
    public bool IsBlogArticleResolved(string articleId)
    {
        return BlogArticles.ContainsKey((articleId, Language));
    }

    // A miss throws InvalidOperationException; the lookup uses the same (articleId, Language) key
    // as IsBlogArticleResolved.
    public Markup GetBlogArticleMarkup(string articleId)
    {
        if (!BlogArticles.TryGetValue((articleId, Language), out var result))
        {
            throw new InvalidOperationException($"Blog article with id {articleId} is not resolved");
        }

        return result;
    }

    // Goes through Blog, so it throws InvalidOperationException when no blog is cached for the
    // current Language, before Blog.GetArticle is reached.
    public BlogArticle GetBlogArticle(string articleId)
    {
        return Blog.GetArticle(articleId);
    }

    // Same path through Blog as GetBlogArticle, so the same precondition on the current Language
    // applies.
    public PressAuthor GetBlogAuthor(string authorName)
    {
        return Blog.GetAuthor(authorName);
    }

    // The guard makes the direct index below safe; both use the current Language as the key.
    public Blog Blog
    {
        get
        {
            if (!IsBlogResolved)
            {
                throw new InvalidOperationException("Blog is not resolved");
            }
            
            return Blogs[Language];
        }
    }

    public bool IsBlogCommentsResolved(string articleId)
    {
        return BlogComments.ContainsKey((articleId, Language));
    }

    // Direct index by (articleId, Language): KeyNotFoundException unless IsBlogCommentsResolved
    // returned true under the same Language.
    public ImmutableList<BlogComment> GetBlogComments(string articleId)
    {
        return BlogComments[(articleId, Language)];
    }
}
