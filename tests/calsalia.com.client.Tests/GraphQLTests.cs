/*
 * Unit tests for the client's GraphQL helpers: choosing which fragment definitions go with a
 * query, turning an error reply into form errors, and merging requests into one operation.
 */
using System.Collections.Immutable;
using GraphQL.Client;
using Xunit;

namespace calsalia.com.client.Tests;

public class GraphQLTests
{
    [Fact]
    public void Only_the_fragments_that_the_text_spreads_are_sent()
    {
        // A spread written with a space, as in "... subscription", still counts.
        var fragments = AppDispatcher.GetUsedFragments("{ user(userId: 1) { ...user subscription { ... subscription } } }");

        Assert.Contains("fragment user on User", fragments);
        Assert.Contains("fragment subscription on Subscription", fragments);
        Assert.DoesNotContain("subscriptionPayment", fragments);
        Assert.DoesNotContain("fragment fee", fragments);
        // An inline "... on" fragment is not a named spread, so no fragment text is returned.
        Assert.Equal("", AppDispatcher.GetUsedFragments("{ eurToUsdRate promoCodeStatus(promoCodeString: \"x\") { ... on AcceptedPromoCodeStatus { discount } } }"));
    }

    [Fact]
    public void Error_replies_become_errors_of_their_fields_and_of_the_form()
    {
        var response = new ErrorGraphQLResponse(ImmutableList.Create(
            new GraphQLError("Taken", "Email"), new GraphQLError("Try later", null)));

        var errors = response.GetFormErrors();

        // The error carrying field name Email is found under "email"; the error with no field
        // becomes the error of the whole form.
        Assert.True(errors.TryGetFieldError("email", out var fieldError));
        Assert.Equal("Taken", fieldError);
        Assert.Equal("Try later", errors.Error);
        // With two errors there is no single one, so the unknown-error text is returned.
        Assert.Equal(FormHelper.UnknownError, response.GetSingleErrorOrUnknown());
    }

    [Fact]
    public void Queries_merge_into_one_whose_reply_runs_both_handlers()
    {
        var first = new Request<int>(OperationHelper.ToQueryOperation(OperationHelper.WithSelection("me", "...user")), (_, s) => s + 1, (_, s) => s);
        var second = new Request<int>(OperationHelper.ToField("eurToUsdRate").ToQueryOperation(), (_, s) => s * 10, (_, s) => s);
        var mutation = new Request<int>(OperationHelper.ToMutationWithEmptySelection("RecoverPassword(email: \"a\")"), (_, s) => s, (_, s) => s);

        var merged = Assert.IsType<Request<int>>(first.Merge(second));

        Assert.Equal("{ me { ...user }\neurToUsdRate }", merged.Operation.Text);
        // The handlers run first then second: (1 + 1) × 10 = 20, whereas the reverse order would
        // give 1 × 10 + 1 = 11.
        Assert.Equal(20, merged.OnSuccessfulResponse(null, 1));
        // Merging with a mutation gives back the mutation itself, and NullRequest merged with a
        // request gives back that request.
        Assert.Same(mutation, first.Merge(mutation));
        Assert.Same(first, NullRequest.Instance.Merge(first));
    }
}
