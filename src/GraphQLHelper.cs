/*
 * Builds and combines GraphQL query text and selection sets for the client, and maps state-level
 * requests onto the App. The Fragments text holds named fragments that queries reach through
 * spreads such as ...user. MergeQuery joins two root queries into one, with a special case for the
 * current-user query. The translation overloads wrap a Request<TState> so that its success and
 * error handlers run through a translator and reduce the whole App.
 */
using GraphQL.Client;
using static GraphQL.Client.OperationHelper;
using System;


namespace calsalia.com.client
{
    public static class GraphQLHelper
    {
        #region Selections

        /// <summary>
        /// Named fragments are joined into one string with CRLF line breaks. MergeQuery depends on
        /// the fragment name user.
        /// </summary>
        public const string Fragments =
            "\r\nfragment promotion on Promotion {\r\n    title\r\n    discountPercent\r\n    dateEndUtc\r\n}\r\n" +
            "\r\nfragment fee on Fee {\r\n    flatFee\r\n    percentFee\r\n}\r\n" +
            "\r\nfragment user on User {\r\n    id\r\n    email\r\n    registrationDate\r\n    isEmailConfirmed\r\n    role\r\n    hasEnterpriseAccount \r\n    subscriptionId\r\n    affiliateId\r\n    isPaymentForOtherUsersAllowed\r\n    isPaymentToCalsaLiaBalanceAllowed\r\n}\r\n" +
            "\r\nfragment affiliate on Affiliate {\r\n    id\r\n    userId\r\n    websiteUrl\r\n    payoutPaymentSystem\r\n    payoutAccount\r\n    websiteUrl\r\n    dateRegistered\r\n    comission\r\n    contacts\r\n    isPaymentForOtherUsersAllowed\r\n    isPaymentToCalsaLiaBalanceAllowed\r\n    calsaLiaBalanceId\r\n}\r\n" +
            "\r\nfragment subscription on Subscription {\r\n    id\r\n    limit \r\n    dateExpired\r\n    serialKey\r\n    isFreezed\r\n    freezeDateTime\r\n    freezedDays\r\n}\r\n" +
            "\r\nfragment subscriptionPrice on SubscriptionPrice {\r\n    monthlyPrice,\r\n    yearlyPrice,\r\n    eurToUsdRate\r\n}\r\n" +
            "\r\nfragment subscriptionPayment on SubscriptionPayment {\r\n    id \r\n    userId\r\n    subscriptionOrderId\r\n    date\r\n    isRefunded\r\n}\r\n" +
            "\r\nfragment subscriptionOrder on SubscriptionOrder {\r\n    id \r\n    limit \r\n    months\r\n    promoCodeId\r\n    promoCode { id promoCodeString discount }\r\n    paymentSystem\r\n    date\r\n    transactionId\r\n    totalPrice\r\n    isPaid\r\n    targetUserId\r\n    currency\r\n}\r\n";

        /// <summary>
        /// The given items are wrapped in an "items" field and made into a selection set. The
        /// cursor and count fields are then added beside it.
        /// </summary>
        public static SelectionSet CollectionSpanSelection(params object[] items)
            => ToSingleItemSelectionSet(WithSelection("items", items)).
                AddSelectionItems("firstItemCursor", "lastItemCursor", "nextItemCount", "previousItemCount");

        /// <summary>
        /// This builds the same shape as plain text. For itemQuery "id" it gives "items { id }"
        /// followed by the four field names on separate lines. The doubled braces produce literal
        /// braces.
        /// </summary>
        public static string CollectionSpanQuery(string itemQuery) =>
            $"items {{ {itemQuery} }}\r\nfirstItemCursor\r\nlastItemCursor\r\nnextItemCount\r\npreviousItemCount";

        /// <summary>
        /// The response Data is read as a RootQueryResponse through VerifyType.
        /// </summary>
        public static RootQueryResponse GetRootQueryResponse(this SuccessfulGraphQLResponse response) =>
            response.Data.VerifyType<RootQueryResponse>();

        #endregion

        #region Graph QL Translations

        /// <summary>
        /// The function is wrapped in a CommandTranslator and passed to the overload below.
        /// </summary>
        public static Request<App> TranslateRequest<TState>(this Request<TState> request, Func<IAction<TState>, IAction<App>> translator) =>
            TranslateRequest(request, new CommandTranslator<TState>(translator));

        /// <summary>
        /// The new request keeps the original Operation. Each callback runs the original TState
        /// handler inside an Event&lt;TState&gt;, translates that event into an App action, and
        /// reduces it against the app.
        /// </summary>
        public static Request<App> TranslateRequest<TState>(this Request<TState> request, IAppTranslator<TState> translator) =>
            new Request<App>(request.Operation,
            (response, app) => new Event<TState>(state => request.OnSuccessfulResponse(response, state)).Translate(translator).Reduce(app),
            (response, app) => new Event<TState>(state => request.OnErrorResponse(response, state)).Translate(translator).Reduce(app));

        #endregion

        #region Graph QL Query Manipulation

        /// <summary>
        /// Both arguments must start with "{", or an ArgumentException naming the failing argument
        /// is thrown.
        /// </summary>
        public static string MergeQuery(this string query, string other)
        {
            query.VerifyArgumentIsRootQuery(nameof(query));
            other.VerifyArgumentIsRootQuery(nameof(other));

            // When query is exactly the current-user query and other already selects me, a second
            // me field is not appended. The ...user spread is inserted into other's me selection
            // instead. For "{ me { id }}", IndexOf(" me {") is 1, plus length 5 gives 6, and the
            // result is "{ me {...user id }}".
            if (query == "{ me { ...user }}" && other.Contains(" me {"))
            {
                if (!other.Contains("me { ...user"))
                    return other.Insert(other.IndexOf(" me {") + " me {".Length, "...user");

                return other;
            }

            // In all other cases, the inner text of each query is joined with a newline and
            // wrapped in one pair of braces.
            return $"{{ {query.GetSubstringInsideBraces()}\n{other.GetSubstringInsideBraces()} }}";
        }

        /// <summary>
        /// IsRootQuery does not trim, unlike IsMutation, so a query with leading whitespace fails
        /// the root-query check.
        /// </summary>
        public static bool IsRootQuery(this string query) => query.StartsWith("{");
        public static bool IsMutation(this string query) => query.Trim().StartsWith("mutation");

        public static string VerifyArgumentIsRootQuery(this string query, string argumentName) =>
            query.IsRootQuery() ? query : throw new ArgumentException($"Expecting a root query but was {query.Quoted()}", argumentName);

        #endregion

        #region Graph QL Field Manipulation

        public static Field WithCollectionSpanSelection(this string fieldHeader, string innerSelection) =>
            fieldHeader.WithSelection(innerSelection.ToCollectionSpanSelection());
        /// <summary>
        /// This overload selects "collectionSize" and "items", not the cursor and count fields that
        /// CollectionSpanSelection adds.
        /// </summary>
        public static Field WithCollectionSpanSelection(this string fieldHeader, params object[] selection) =>
            fieldHeader.WithSelection("collectionSize", WithSelection("items", selection));

        /// <summary>
        /// The selection set is derived from the given Type by GetSelectionSet. The collection
        /// variant wraps that set with ToCollectionSpanSelection.
        /// </summary>
        public static Field WithSelectionOfType(this string fieldHeader, Type type) => fieldHeader.WithSelection(GetSelectionSet(type));
        public static Field WithCollectionSpanSelectionOfType(this string fieldHeader, Type type) => fieldHeader.WithSelection(GetSelectionSet(type).ToCollectionSpanSelection());

        #endregion
    }
}
