/*
 * Renders an affiliate settings form bound to the Input model: a payout payment system choice, an
 * account field whose title follows that choice, website and contacts fields, a shared error
 * display and a submit button. DataAnnotationsValidator checks Input's data annotations. EditForm
 * raises OnValidSubmit only when they pass, and the handler hands SubmitCommand to
 * DispatcherHelper together with the AppDispatcher inherited from BaseComponent. The same
 * FormErrors object goes to every field and to FormError, so errors the caller puts on it show up
 * next to the fields and in the summary.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace calsalia.com.client.Components;

public class AffiliateFormView : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.EditForm>(0);
        __builder.AddAttribute(1, "Model", this.Input);
        // The EditContext argument is not used. Submitting does nothing but dispatch
        // SubmitCommand, so any change that follows a submit comes from that command.
        __builder.AddAttribute(2, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, () => { DispatcherHelper.Dispatch(SubmitCommand, AppDispatcher); }));
        __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
            // Without this validator, EditForm would have no rules to check and would raise
            // OnValidSubmit for any input.
            __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(4);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(5, "\r\n    ");
            __builder2.OpenElement(6, "div");
            __builder2.AddAttribute(7, "class", "column gap_2x");
            __builder2.OpenComponent<calsalia.com.client.Components.Common.FormSelectInput<PaymentSystem>>(8);
            __builder2.AddAttribute(9, "Title", (string)(Loc["Payout Payment System"]));
            __builder2.AddAttribute(10, "FormErrors", FormErrors);
            __builder2.AddAttribute(11, "For", (System.Linq.Expressions.Expression<System.Func<PaymentSystem>>)(() => Input.PayoutPaymentSystem));
            // Offers exactly three payment systems. Each option's value is the enum member, and
            // its text is the name GraphHelper.GetName returns for that member.
            __builder2.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenElement(13, "option");
                __builder3.AddAttribute(14, "value", PaymentSystem.PayPal);
                __builder3.AddContent(15, GraphHelper.GetName(PaymentSystem.PayPal));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(16, "\r\n            ");
                __builder3.OpenElement(17, "option");
                __builder3.AddAttribute(18, "value", PaymentSystem.Skrill);
                __builder3.AddContent(19, GraphHelper.GetName(PaymentSystem.Skrill));
                __builder3.CloseElement();
                __builder3.AddMarkupContent(20, "\r\n            ");
                __builder3.OpenElement(21, "option");
                __builder3.AddAttribute(22, "value", PaymentSystem.CoinPayments);
                __builder3.AddContent(23, GraphHelper.GetName(PaymentSystem.CoinPayments));
                __builder3.CloseElement();
            }));
            // Renders this form again, so the account title below follows the selection.
            __builder2.AddAttribute(46, "OnSelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PaymentSystem>(this, () => { }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(24, "\r\n\r\n        ");
            __builder2.OpenComponent<calsalia.com.client.Components.Common.FormTextField>(25);
            // The title is read at render time, so it follows the current selection. For example,
            // with Skrill selected it is the name GetName gives for Skrill, then a space, then the
            // localized word for Account.
            __builder2.AddAttribute(26, "Title", GraphHelper.GetName(Input.PayoutPaymentSystem) + " " + (string)(Loc["Account"]));
            __builder2.AddAttribute(27, "For", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Input.PayoutAccount));
            __builder2.AddAttribute(28, "FormErrors", FormErrors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(29, "\r\n            \r\n        ");
            __builder2.OpenComponent<calsalia.com.client.Components.Common.FormTextField>(30);
            __builder2.AddAttribute(31, "Title", (string)(Loc["Website Url"]));
            __builder2.AddAttribute(32, "For", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Input.WebsiteUrl));
            __builder2.AddAttribute(33, "FormErrors", FormErrors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(34, "\r\n            \r\n        ");
            __builder2.OpenComponent<calsalia.com.client.Components.Common.FormTextField>(35);
            __builder2.AddAttribute(36, "Title", (string)(Loc["Contacts"]));
            __builder2.AddAttribute(37, "For", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => Input.Contacts));
            __builder2.AddAttribute(38, "FormErrors", FormErrors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(39, "\r\n\r\n        ");
            __builder2.OpenComponent<calsalia.com.client.Components.Common.FormError>(40);
            __builder2.AddAttribute(41, "FormErrors", FormErrors);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(42, "\r\n        \r\n        ");
            __builder2.OpenComponent<calsalia.com.client.Components.Common.SubmitButton>(43);
            __builder2.AddAttribute(44, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // The button text comes only from SubmitButtonHeader. If that is null, the button
                // renders no text.
                __builder3.AddContent(45, SubmitButtonHeader);
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Bound as the EditForm model. EditForm throws when it gets neither a model nor an
    /// EditContext, so this must be set before the form renders.
    /// </summary>
    [Parameter] public AffiliateFormInput Input { get; set; }

    [Parameter] public FormErrors FormErrors { get; set; }

    /// <summary>
    /// Dispatched each time the form passes validation and is submitted.
    /// </summary>
    [Parameter] public IAction<App> SubmitCommand { get; set; }

    [Parameter] public string SubmitButtonHeader { get; set; }

    /// <summary>
    /// Resolves this form's labels from AffiliateFormView's resources.
    /// </summary>
    [Inject] private IStringLocalizer<AffiliateFormView> Loc { get; set; }

}
