/*
 * Models a user and the subscription data around them as client-side records. UserResponse holds
 * account fields, links to the subscription and the affiliate, and Resolvable pages of payments,
 * orders, extensions, freezes and refunds. Each record type below is one of those items.
 * SubscriptionPaymentResponse points on to its order and SubscriptionResponse points back to its
 * user, while extensions, freezes and refunds refer to users, subscriptions and payments by plain
 * int ids. Every type has one positional constructor, and UserResponse also has an empty one.
 */
using System;
using System.Collections.Generic;
using static calsalia.com.client.UrlHelper;
using GraphQL.Client;
using System.Collections.Immutable;

namespace calsalia.com.client
{
    /// <summary>
    /// Mixes settable scalar and link properties with get-only ones; the two permission flags and
    /// the five history collections can be set only through the full constructor.
    /// </summary>
    public class UserResponse
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public DateTime RegistrationDate  { get; set; }
        public bool IsEmailConfirmed { get; set; }
        public Role Role { get; set; }
        public int AffiliateId { get; set; }
        public int SubscriptionId { get; set; }
        public bool HasEnterpriseAccount { get; set; }
        /// <summary>
        /// Has no setter, so after the empty constructor this stays false for the life of the
        /// object.
        /// </summary>
        public bool IsPaymentForOtherUsersAllowed { get; }
        public bool IsPaymentToCalsaLiaBalanceAllowed { get; }
        public Resolvable<SubscriptionResponse> Subscription { get; set; }
        public Resolvable<AffiliateResponse> Affiliate { get; set; }
        /// <summary>
        /// Get-only like the four collections below, so after the empty constructor all five stay
        /// at their default value.
        /// </summary>
        public Resolvable<CollectionSpan<SubscriptionPaymentResponse>> SubscriptionPayments { get; }
        public Resolvable<CollectionSpan<SubscriptionOrderResponse>> SubscriptionOrders { get; }
        public Resolvable<CollectionSpan<SubscriptionExtension>> SubscriptionExtensions { get; }
        public Resolvable<CollectionSpan<SubscriptionFreeze>> SubscriptionFreezes { get; }
        public Resolvable<CollectionSpan<SubscriptionRefund>> SubscriptionRefunds { get; }

        /// <summary>
        /// Assigns all 17 arguments positionally; affiliateId and subscriptionId are both int, and
        /// hasEnterpriseAccount sits beside the two permission bools, so a swap among those
        /// compiles silently.
        /// </summary>
        public UserResponse(int id,
                       string email,
                       DateTime registrationDate,
                       bool isEmailConfirmed,
                       Role role,
                       int affiliateId,
                       int subscriptionId,
                       bool hasEnterpriseAccount,
                        bool isPaymentForOtherUsersAllowed,
                       bool isPaymentToCalsaLiaBalanceAllowed,
                       Resolvable<SubscriptionResponse> subscription,
                       Resolvable<AffiliateResponse> affiliate,
                       Resolvable<CollectionSpan<SubscriptionPaymentResponse>> subscriptionPayments,
                       Resolvable<CollectionSpan<SubscriptionOrderResponse>> subscriptionOrders,
                       Resolvable<CollectionSpan<SubscriptionExtension>> subscriptionExtensions,
                       Resolvable<CollectionSpan<SubscriptionFreeze>> subscriptionFreezes,
                       Resolvable<CollectionSpan<SubscriptionRefund>> subscriptionRefunds)
        {
            this.Id = id;
            this.Email = email;
            this.RegistrationDate = registrationDate;
            this.IsEmailConfirmed = isEmailConfirmed;
            this.Role = role;
            this.AffiliateId = affiliateId;
            this.SubscriptionId = subscriptionId;
            this.HasEnterpriseAccount = hasEnterpriseAccount;
            this.IsPaymentForOtherUsersAllowed = isPaymentForOtherUsersAllowed;
            this.IsPaymentToCalsaLiaBalanceAllowed = isPaymentToCalsaLiaBalanceAllowed;
            this.Subscription = subscription;
            this.Affiliate = affiliate;
            this.SubscriptionPayments = subscriptionPayments;
            this.SubscriptionOrders = subscriptionOrders;
            this.SubscriptionExtensions = subscriptionExtensions;
            this.SubscriptionFreezes = subscriptionFreezes;
            this.SubscriptionRefunds = subscriptionRefunds;
        }

        /// <summary>
        /// Leaves every property at its default: Id, AffiliateId and SubscriptionId are 0 and Email
        /// is null, so IsAffiliate is false until AffiliateId is set.
        /// </summary>
        public UserResponse()
        {
            
        }

        /// <summary>
        /// Decided by the id alone, not by whether Affiliate is resolved: AffiliateId 17 gives
        /// true, 0 gives false, and a negative id would also give true.
        /// </summary>
        public bool IsAffiliate => AffiliateId != 0;
    }

    /// <summary>
    /// Holds the current subscription state; limit, expiry and serial key are fixed at
    /// construction, while the freeze flag, freeze time and frozen days stay settable so they can
    /// be updated on this instance.
    /// </summary>
    public class SubscriptionResponse
    {
        public int Id { get; }
        public SubscriptionLimit Limit { get; }
        public DateTime DateExpired { get; }
        public string SerialKey { get; }
        public bool IsFreezed { get; set; }
        public DateTime FreezeDateTime { get; set; }
        public double FreezedDays { get; set; }
        public Resolvable<UserResponse> User { get; }
        /// <summary>
        /// A resolvable plain List, not a CollectionSpan page as on UserResponse, so whoever holds
        /// it can change it.
        /// </summary>
        public Resolvable<List<SubscriptionExtension>> SubscriptionExtensions { get; }

        /// <summary>
        /// freezedDays comes last, after the two links, although its property sits with the other
        /// freeze fields; callers must follow this parameter order.
        /// </summary>
        public SubscriptionResponse(int id,
                                SubscriptionLimit limit,
                                DateTime dateExpired,
                                string serialKey,
                                bool isFreezed,
                                DateTime freezeDateTime,
                                Resolvable<UserResponse> user,
                                Resolvable<List<SubscriptionExtension>> subscriptionExtensions,
                                double freezedDays)
        {
            this.Id = id;
            this.Limit = limit;
            this.DateExpired = dateExpired;
            this.SerialKey = serialKey;
            this.IsFreezed = isFreezed;
            this.FreezeDateTime = freezeDateTime;
            this.User = user;
            this.SubscriptionExtensions = subscriptionExtensions;
            this.FreezedDays = freezedDays;
        }
    }

    /// <summary>
    /// Has the same scalar fields as SubscriptionPayment plus a resolvable SubscriptionOrder, and
    /// stores the plain SubscriptionOrderId alongside it from its own argument.
    /// </summary>
    public class SubscriptionPaymentResponse : IHasId
    {
        public int Id { get;  }
        public int UserId { get;  }
        public int SubscriptionOrderId { get;  }
        public DateTime Date { get;  }
        public bool IsRefunded { get;  }
        public Resolvable<SubscriptionOrderResponse> SubscriptionOrder { get;  }



        public SubscriptionPaymentResponse(int id,
                                        int userId,
                                        int subscriptionOrderId,
                                        DateTime date, 
                                        bool isRefunded,
                                        Resolvable<SubscriptionOrderResponse> subscriptionOrder)
        {
            this.Id = id;
            this.UserId = userId;
            this.SubscriptionOrderId = subscriptionOrderId;
            this.Date = date;
            this.IsRefunded = isRefunded;
            this.SubscriptionOrder = subscriptionOrder;
        }
    }

    /// <summary>
    /// Before-and-after record of one subscription change tied to a payment: the limit and expiry
    /// it replaced and the ones it set.
    /// </summary>
    public class SubscriptionExtension : IHasId, IHasDate
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int SubscriptionId { get; set; }
        public int SubscriptionPaymentId { get; set; }
        public DateTime Date { get; set; }
        public SubscriptionLimit PreviousLimit { get; set; }
        public DateTime PreviousDateExpired { get; set; }
        public DateTime NewDateExpired { get; set; }
        public SubscriptionLimit NewLimit { get; set; }

        /// <summary>
        /// Parameters run previousLimit, previousDateExpired, newDateExpired, newLimit, so the two
        /// dates sit together and the two limits sit at the ends; swapping either same-typed pair
        /// still compiles.
        /// </summary>
        public SubscriptionExtension(int id,
                                            int userId,
                                            int subscriptionId,
                                            int subscriptionPaymentId,
                                            DateTime date,
                                            SubscriptionLimit previousLimit,
                                            DateTime previousDateExpired,
                                            DateTime newDateExpired,
                                            SubscriptionLimit newLimit)
        {
            this.Id = id;
            this.UserId = userId;
            this.SubscriptionId = subscriptionId;
            this.SubscriptionPaymentId = subscriptionPaymentId;
            this.Date = date;
            this.PreviousLimit = previousLimit;
            this.PreviousDateExpired = previousDateExpired;
            this.NewDateExpired = newDateExpired;
            this.NewLimit = newLimit;
        }
    }

    /// <summary>
    /// Records one freeze of a subscription with the number of days frozen, stored as a double so
    /// fractions of a day fit.
    /// </summary>
    public class SubscriptionFreeze : IHasDate, IHasId
    {
  

        public int Id { get; set; }
        public int UserId { get; set; }
        public int SubscriptionId { get; set; }
        public DateTime Date { get; set; }
        public double FreezedDays { get; set; }
        public SubscriptionLimit Limit { get; set; }

        public SubscriptionFreeze(int id,
                            int userId,
                            int subscriptionId,
                            DateTime date,
                            double freezedDays,
                            SubscriptionLimit limit)
        {
            this.Id = id;
            this.UserId = userId;
            this.SubscriptionId = subscriptionId;
            this.Date = date;
            this.FreezedDays = freezedDays;
            this.Limit = limit;
        }

        /// <summary>
        /// True only for a positive day count: 3.5 gives true, while 0 or a negative value gives
        /// false.
        /// </summary>
        public bool IsFreezed => this.FreezedDays > 0;
      
    }

    /// <summary>
    /// Records a refund of one subscription payment by the payment's id, with the time and the user
    /// id in ManagerUserId; no amount is kept here.
    /// </summary>
    public class SubscriptionRefund : IHasId
    {
        public int Id { get; set; }
        public int SubscriptionPaymentId { get; set; }
        public DateTime Date { get; set; }
        public int ManagerUserId { get; set; }

        /// <summary>
        /// id and subscriptionPaymentId are adjacent ints, so swapping them still compiles.
        /// </summary>
        public SubscriptionRefund(int id,
                                int subscriptionPaymentId,
                                DateTime date,
                                int managerUserId)
        {
            this.Id = id;
            this.SubscriptionPaymentId = subscriptionPaymentId;
            this.Date = date;
            this.ManagerUserId = managerUserId;
        }
    }
}
