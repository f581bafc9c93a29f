/*
 * Builds the admin-side GraphQL queries and mutations for looking up a user and managing that
 * user's subscription, affiliate and balance data, written as extension methods on the App state
 * record. No method here sends anything itself. Each returns a copy of App whose Request holds an
 * operation string plus a success handler and a failure handler, and those handlers later fold the
 * response into App's collections or add a toast. SearchUser resolves an email to a user and, on
 * success, hands off to NavigateToUserAdmin. That method sets the locator at once and builds a
 * request for the user together with the data the chosen tab needs. Paged tabs store the items by
 * id and also file each page under an owner id with the requested page index.
 */
using System;
using System.Linq;
using GraphQL.Client;

namespace calsalia.com.client;

/// <summary>
/// Every method is a state transition: it reads the given App and returns a new one through with,
/// so a caller must keep the returned value for the new Request to exist at all.
/// </summary>
public static class AdminHelper {
  /// <summary>
  /// Looks a user up by email, then opens the User tab at page 0 for the id found. The success
  /// handler both replaces the user and calls NavigateToUserAdmin, so a hit sets up a second, by-id
  /// request built by that method. A miss, or any other failure, only adds a toast naming the
  /// email.
  /// </summary>
  public static App SearchUser(this App app, string userEmail) {
    // A null, empty or whitespace-only email returns the state unchanged, with no new request set.
    if (userEmail.IsNullOrWhitespace())
      return app;

    // The with expression assigns Request outright, so any request the state already held is
    // replaced on the returned copy.
    return app with {
      Request = new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection($"user(email: {userEmail.Quoted()})", "...user")),
          (response, app) => app.ReplaceUser(response.GetRootQueryResponse().User.Value.ToUser())
            .NavigateToUserAdmin(new UserAdminLocator(response.GetRootQueryResponse().User.Value.Id, UserAdminTab.User, 0)),
          (response, app) => app.AddErrorToast($"User {userEmail.Quoted()} not found"))
    };
  }

  /// <summary>
  /// Opens a user's admin page on the locator's tab. A base request that refreshes the user by id
  /// is combined through RequestHelper.Merge with a request specific to the tab. The handlers
  /// transform the App passed to them, not the app this method received, and they read UserId and
  /// PageIndex from the captured locator.
  /// </summary>
  public static App NavigateToUserAdmin(this App app, UserAdminLocator locator) {
    // This base request is used for every tab: the returned user is stored in Users by id. On
    // failure the locator switches to the NotFound page, replacing the locator set just below,
    // because the handler runs after this method has returned.
    var request = new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection($"user(userId: {locator.UserId})", "...user")),
        (response, app) => app with {
          Users = app.Users.SetItemById(response.GetRootQueryResponse().User.Value.ToUser())
        },
        (response, app) => app with {
          Locator = NavigationHelper.GetLocator(PageType.NotFound)
        });

    // The locator is applied before any response arrives. After that, only the base request's
    // failure handler changes it.
    var app2 = app with {
      Locator = locator
    };

    // User, Tools and AffiliateLinks contribute NullRequest.Instance, so those tabs rely on the
    // base user query alone. A tab outside the listed cases throws NotImplementedException here,
    // while the request is being built, not later inside a handler. Every tab query nests its
    // field under the same user(userId: …) selection, which is why each handler starts from
    // GetRootQueryResponse().User.Value.
    return app2 with {
      Request = RequestHelper.Merge(request, locator.Tab switch {
        UserAdminTab.User => NullRequest.Instance,
        UserAdminTab.Subscription => new Request<App>(
          OperationHelper.ToQueryOperation(OperationHelper.WithSelection($"user(userId: {locator.UserId})", 
              OperationHelper.WithSelection("subscription", "...subscription"))),
            (response, s) => s with {
              Subscriptions = s.Subscriptions.SetItemById(response.GetRootQueryResponse().User.Value.Subscription.Value.CopyPropertiesTo<Subscription>())
            },
            (response, app) => app.AddErrorToast(response.GetSingleErrorOrUnknown())
        ),
        UserAdminTab.SubscriptionPayments => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
              $"user(userId: {locator.UserId})",
              OperationHelper.WithSelection($"subscriptionPayments(pageIndex: {locator.PageIndex})",
                PaginationHelper.ToCollectionSpanSelection(
                  "... subscriptionPayment subscriptionOrder { ... subscriptionOrder }")))),
            (response, app) => {
              // Payments page: each item's subscriptionOrder is part of the selection, so the
              // handler stores the payments, their orders and those orders' promo codes in one
              // state update. NotNull drops the orders that have no promo code.
              var span = response.GetRootQueryResponse().User.Value.SubscriptionPayments.Value;
              // The span is filed under locator.UserId with locator.PageIndex. For example,
              // opening page 2 for user 7 files this response as page 2 of user 7, whatever the
              // response itself contains.
              return app with {
                SubscriptionPayments = app.SubscriptionPayments.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<SubscriptionPayment>())),
                SubscriptionPaymentsByUserId =
                  app.SubscriptionPaymentsByUserId.SetOrAddSpanById(locator.UserId, span, locator.PageIndex),
                SubscriptionOrders =
                  app.SubscriptionOrders.AddRangeById(span.Items.Select(item =>
                    item.SubscriptionOrder.Value.CopyPropertiesTo<SubscriptionOrder>())),
                PromoCodes =
                  app.PromoCodes.AddRangeById(
                    span.Items.Select(payment => payment.SubscriptionOrder.Value.PromoCode.Value).NotNull())
              };
            }, (response, app) => app.AddErrorResponseToast(response)),
        UserAdminTab.SubscriptionOrders => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            GraphQLHelper.WithCollectionSpanSelection($"subscriptionOrders(pageIndex: {locator.PageIndex})",
              OperationHelper.GetSelectionSet(typeof(SubscriptionOrder)),
              GraphQLHelper.WithSelectionOfType("promoCode", typeof(PromoCode))))
          ), (response, app) => {
          // Orders page: the selection explicitly requests each order's promoCode, which lets the
          // handler lift the non-null promo codes into PromoCodes alongside the orders.
          var span = response.GetRootQueryResponse().User.Value.SubscriptionOrders.Value;
          // UserId and PageIndex come from the captured locator, not from the response, so the
          // span is stored under the page that was requested.
          return app with {
            SubscriptionOrders =
              app.SubscriptionOrders.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<SubscriptionOrder>())),
            SubscriptionOrdersByUserId =
              app.SubscriptionOrdersByUserId.SetOrAddSpanById(locator.UserId, span, locator.PageIndex),
            PromoCodes = app.PromoCodes.AddRangeById(span.Items.Select(order => order.PromoCode.Value).NotNull())
          };
        },
          (response, app) => app.AddErrorResponseToast(response)
        ),
        UserAdminTab.SubscriptionRefunds => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            GraphQLHelper.WithCollectionSpanSelectionOfType(
              $"subscriptionRefunds(pageIndex: {locator.PageIndex})",
              typeof(SubscriptionRefund)))
          ), (response, app) => {
          // Refunds page: the items go into SubscriptionRefunds by id, and the page goes under the
          // user id, in the same shape as orders but without any nested objects.
          var span = response.GetRootQueryResponse().User.Value.SubscriptionRefunds.Value;
          return app with {
            SubscriptionRefunds =
              app.SubscriptionRefunds.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<SubscriptionRefund>())),
            SubscriptionRefundsByUserId = app.SubscriptionRefundsByUserId.SetOrAddSpanById(locator.UserId, span,
              locator.PageIndex)
          };
        }, (response, app) => app.AddErrorResponseToast(response)),
        UserAdminTab.SubscriptionExtensions => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            GraphQLHelper.WithCollectionSpanSelectionOfType(
              $"subscriptionExtensions(pageIndex: {locator.PageIndex})",
              typeof(SubscriptionExtension)))
          ), (response, app) => {
          // Extensions page: same shape as refunds; only the field name and the target collections
          // differ.
          var span = response.GetRootQueryResponse().User.Value.SubscriptionExtensions.Value;
          return app with {
            SubscriptionExtensions =
              app.SubscriptionExtensions.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<SubscriptionExtension>())),
            SubscriptionExtensionsByUserId = app.SubscriptionExtensionsByUserId.SetOrAddSpanById(locator.UserId, span,
              locator.PageIndex)
          };
        },
          (response, app) => app.AddErrorResponseToast(response)
        ),
        UserAdminTab.SubscriptionFreezes =>
          new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
              $"user(userId: {locator.UserId})",
              GraphQLHelper.WithCollectionSpanSelectionOfType(
                $"subscriptionFreezes(pageIndex: {locator.PageIndex})",
                typeof(SubscriptionFreeze)))
            ),
            (response, app) => {
              // Freezes page: same shape again, with the page stored in
              // SubscriptionFreezesByUserId.
              var span = response.GetRootQueryResponse().User.Value.SubscriptionFreezes.Value;
              return app with {
                SubscriptionFreezes =
                  app.SubscriptionFreezes.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<SubscriptionFreeze>())),
                SubscriptionFreezesByUserId = app.SubscriptionFreezesByUserId.SetOrAddSpanById(locator.UserId, span,
                  locator.PageIndex)
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.Affiliate => new Request<App>(
          OperationHelper.ToQueryOperation(OperationHelper.WithSelection($"user(userId: {locator.UserId})",
            OperationHelper.WithSelection(OperationHelper.ToField("affiliate"), "... affiliate"))),
            (response, app) => {
              // Affiliate tab: only the affiliate itself is fetched and stored by its own id. No
              // paging applies here.
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value;
              return app with {
                Affiliates = app.Affiliates.SetItemById(value.CopyPropertiesTo<Affiliate>())
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.AffiliatePurchases => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})", 
            OperationHelper.WithSelection("affiliate",
              "... affiliate",
              GraphQLHelper.WithCollectionSpanSelectionOfType($"purchases(pageIndex: {locator.PageIndex})",
                typeof(AffiliatedPurchase))))
            ),
            (response, app) => {
              // Purchase pages are keyed by the affiliate's id as read from the response, not by
              // the user id. The affiliate's fields must therefore be selected alongside the
              // nested purchases field for value.Id to be available.
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value;
              var span = value.Purchases.Value;
              return app with {
                AffiliatePurchases = app.AffiliatePurchases.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<AffiliatedPurchase>())),
                AffiliatePurchasesByAffiliateId = app.AffiliatePurchasesByAffiliateId.SetOrAddSpanById(value.Id, span, locator.PageIndex)
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.AffiliateEntries => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            OperationHelper.WithSelection("affiliate",
              "... affiliate",
              GraphQLHelper.WithCollectionSpanSelectionOfType($"entries(pageIndex: {locator.PageIndex})",
                typeof(AffiliateEntry))))
          ),
            (response, app) => {
              // Entries are stored the same way as purchases: items by id, and the page keyed by
              // the affiliate id with the requested page index.
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value;
              var span = value.Entries.Value;
              return app with {
                AffiliateEntries = app.AffiliateEntries.AddRangeById(span.Items.Select(item => item.CopyPropertiesTo<AffiliateEntry>())),
                AffiliateEntriesByAffiliateId = app.AffiliateEntriesByAffiliateId.SetOrAddSpanById(value.Id, span, locator.PageIndex)
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.AffiliatePayouts => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            OperationHelper.WithSelection("affiliate",
              "... affiliate",
              GraphQLHelper.WithCollectionSpanSelectionOfType($"payouts(pageIndex: {locator.PageIndex})",
                typeof(AffiliatePayout))))
          ),
            (response, app) => {
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value;
              var span = value.Payouts.Value;
              // Payout items are added exactly as returned, without the CopyPropertiesTo
              // conversion the other tabs apply to their items.
              return app with {
                AffiliatePayouts = app.AffiliatePayouts.AddRangeById(span.Items),
                AffiliatePayoutsByAffiliateId = app.AffiliatePayoutsByAffiliateId.SetOrAddSpanById(value.Id, span, locator.PageIndex)
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.PromoCodes => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
              OperationHelper.WithSelection("affiliate", 
                "... affiliate",
                GraphQLHelper.WithSelectionOfType("promoCodes", typeof(PromoCode))))
          ),
            (response, app) => {
              // Promo codes are not paged. The full list is added to PromoCodes by id, and
              // AffiliatePromoCodes maps the affiliate id to that same list through SetItem,
              // replacing any earlier list for that affiliate.
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value;
              var promoCodes = value.PromoCodes.Value;
              return app with {
                PromoCodes = app.PromoCodes.AddRangeById(promoCodes),
                AffiliatePromoCodes = app.AffiliatePromoCodes.SetItem(value.Id, promoCodes)
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.CalsaLiaBalance => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            OperationHelper.WithSelection("affiliate", 
              "... affiliate",
              GraphQLHelper.WithSelectionOfType("calsaLiaBalance", typeof(CalsaLiaBalance))))
          ),
            (response, app) => {
              // The path under GetRootQueryResponse, User, then Affiliate, then CalsaLiaBalance,
              // must match the nested selection above.
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value.CalsaLiaBalance.Value;
              return app with {
                // The affiliate comes too: the balance tabs are shown only for a known affiliate.
                Affiliates = app.Affiliates.SetItemById(response.GetRootQueryResponse().User.Value.Affiliate.Value.CopyPropertiesTo<Affiliate>()),
                CalsaLiaBalances = app.CalsaLiaBalances.SetItemById(value.CopyPropertiesTo<CalsaLiaBalance>())
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.CalsaLiaBalanceTransactions => new Request<App>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection(
            $"user(userId: {locator.UserId})",
            OperationHelper.WithSelection("affiliate", 
              "... affiliate",
              OperationHelper.WithSelection("calsaLiaBalance", 
                OperationHelper.GetSelectionSet(typeof(CalsaLiaBalance)),
                GraphQLHelper.WithCollectionSpanSelectionOfType($"transactions(pageIndex: {locator.PageIndex})", typeof(CalsaLiaBalanceTransaction)))))
          ),
            (response, app) => {
              // Transactions sit three levels below the user: under affiliate, then under
              // calsaLiaBalance. The balance's own selection set is requested as well, because the
              // span is keyed by the balance id read here.
              var value = response.GetRootQueryResponse().User.Value.Affiliate.Value.CalsaLiaBalance.Value;
              var span = value.Transactions.Value;
              // As in the balance tab, the affiliate is stored again from the same response, so a
              // direct visit to this tab also fills Affiliates.
              return app with {
                Affiliates = app.Affiliates.SetItemById(response.GetRootQueryResponse().User.Value.Affiliate.Value.CopyPropertiesTo<Affiliate>()),
                CalsaLiaBalanceTransactions = app.CalsaLiaBalanceTransactions.AddRangeById(span.Items.Select(transaction => transaction.CopyPropertiesTo<CalsaLiaBalanceTransaction>())),
                CalsaLiaBalanceTransactionByBalanceId = app.CalsaLiaBalanceTransactionByBalanceId.SetOrAddSpanById(
                  value.Id, span, locator.PageIndex)
              };
            },
            (response, app) => app.AddErrorResponseToast(response)
          ),
        UserAdminTab.Tools => NullRequest.Instance,
        UserAdminTab.AffiliateLinks => NullRequest.Instance,
        _ => throw new NotImplementedException(locator.Tab.ToString())
      })
    };
  }

  /// <summary>
  /// Mutation that extends the target user's subscription by the given number of months under the
  /// given limit. The arguments are interpolated directly into the field text. The returned
  /// subscription replaces the stored one by id before the success toast is added. On failure only
  /// an error toast is added, and Subscriptions is left as it was.
  /// </summary>
  public static App ExtendSubscription(this App app, int userId, SubscriptionLimit limit, int months) {
    return app with {
      Request = new Request<App>(
        OperationHelper.ToMutationOperation(OperationHelper.WithSelection(
          $"ExtendSubscriptionManually(limit: {limit}, months: {months}, targetUserId: {userId})",
          "...subscription")),
        (response, s) => (s with {
          Subscriptions = s.Subscriptions.SetItemById(response.GetData<SubscriptionResponse>().CopyPropertiesTo<Subscription>())
        }).AddSuccessToast("Subscription has been extended"),
        (response, x) => x.AddErrorResponseToast(response)
      )
    };
  }

  /// <summary>
  /// Freezing works like ExtendSubscription, with the target user id as the only argument. The
  /// updated subscription the server returns overwrites the stored one.
  /// </summary>
  public static App FreezeSubscription(this App app, int userId) {
    return app with {
      Request = new Request<App>(
        OperationHelper.ToMutationOperation(OperationHelper.WithSelection($"FreezeSubscription(targetUserId: {userId})", "...subscription")),
        (response, s) => (s with {
            Subscriptions = s.Subscriptions.SetItemById(response.GetData<SubscriptionResponse>().CopyPropertiesTo<Subscription>())
          }).AddSuccessToast(
          "Subscription has been freezed"),
        (response, x) => x.AddErrorResponseToast(response)
      )
    };
  }

  /// <summary>
  /// Unfreezing is the same mutation pattern as freezing, with the returned subscription stored by
  /// id.
  /// </summary>
  public static App UnfreezeSubscription(this App app, int userId) {
    return app with {
      Request = new Request<App>(
        OperationHelper.ToMutationOperation(OperationHelper.WithSelection($"UnfreezeSubscription(targetUserId: {userId})",
          "...subscription")),
        (response, s) => (
          s with {
            Subscriptions = s.Subscriptions.SetItemById(response.GetData<SubscriptionResponse>().CopyPropertiesTo<Subscription>())
          }).AddSuccessToast(
          "Subscription has been unfreezed"),
        (response, x) => x.AddErrorResponseToast(response)
      )
    };
  }

  /// <summary>
  /// The refund request is built only inside the callback given to OpenYesNoCancelModal. Nothing is
  /// queued until that callback runs, and then ReplaceRequest installs the request. The mutation
  /// selects nothing back, so success only adds a toast and leaves every stored payment and refund
  /// untouched.
  /// </summary>
  public static App RefundSubscriptionPayment(this App app, int paymentId) {
    return app.OpenYesNoCancelModal(
      $"Are you sure you want to refund the payment #{paymentId}",
      x => x.ReplaceRequest(new Request<App>(
        OperationHelper.ToMutationWithEmptySelection($"RefundSubscriptionPayment(subscriptionPaymentId: {paymentId})"),
        (response, e) => e.AddSuccessToast("The payment has been refunded"),
        (response, s) => s.AddErrorResponseToast(response)
      ))
    );
  }

  /// <summary>
  /// Converts the target user's subscription to another limit. The handling matches
  /// ExtendSubscription without the months argument: the returned subscription is stored by id, and
  /// then a success toast is added.
  /// </summary>
  public static App ConvertSubscription(this App app, int userId, SubscriptionLimit limit) {
    return app with {
      Request = new Request<App>(
        OperationHelper.ToMutationOperation(OperationHelper.WithSelection($"ConvertSubscription(limit: {limit}, targetUserId: {userId})",
          "...subscription")),
        (response, s) => (
          s with {
            Subscriptions = s.Subscriptions.SetItemById(response.GetData<SubscriptionResponse>().CopyPropertiesTo<Subscription>())
          }).AddSuccessToast(
          "Subscription has been converted"),
        (response, x) => x.AddErrorResponseToast(response)
      )
    };
  }
}
