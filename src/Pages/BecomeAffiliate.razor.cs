/*
 * Renders the affiliate sign-up page: a localized heading and lead text above an AffiliateFormView
 * card. The form receives the errors from Model, the page's Input object, and a command that
 * passes that same Input to App.RegisterAffiliate when it runs.
 */
using calsalia.com.client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages
{
    [Page(PageType.RegisterAffiliate)]
    public class BecomeAffiliatePage : BaseComponent
    {
        [Parameter] public FormErrors Model { get; set; }
        [Inject]
        private IStringLocalizer<BecomeAffiliatePageResources> Loc { get; set; }

        /// <summary>
        /// Created once per page instance with three empty strings and PayPal as the payment
        /// system. Because it is get-only, it stays the same object across re-renders, so values
        /// set on it last as long as the page instance.
        /// </summary>
        public AffiliateFormInput Input { get; } = new AffiliateFormInput(string.Empty, string.Empty, string.Empty, PaymentSystem.PayPal);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "landing-block column focus-column tablet-centered gap_4x");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "column tablet-centered");
            builder.OpenElement(4, "h1");
            builder.AddContent(5, Loc["Become Affiliate"]);
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n        ");
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "class", "lead");
            builder.AddContent(9, Loc["Invite friends and other player by sharing a special link. You will get 25% from all their purchases."]);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n    ");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card shadow_level_three");
            builder.OpenComponent<AffiliateFormView>(13);
            // The errors of a prior submit are shown on the form.
            builder.AddAttribute(14, "FormErrors", Model);
            builder.AddAttribute(15, "Input", Input);
            // A new Command is built on each render. Its lambda reads Input only when invoked, and
            // Input is the same object handed to the form just above.
            builder.AddAttribute(16, "SubmitCommand", new Command<App>(app => app.RegisterAffiliate(Input)));
            // .Value passes the form a plain string rather than a LocalizedString.
            builder.AddAttribute(17, "SubmitButtonHeader", Loc["Become Affiliate"].Value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
