/*
 * Small display pieces for purchase pages, each a single element with its own CSS class plus any
 * classes from Class. They cover a formatted price, one payment system's logo, a limit header, a
 * help link and the status part of the packages form.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Components
{
    /// <summary>
    /// An amount to pay, formatted by the caller.
    /// </summary>
    public class Price : BaseComponent
    {
        /// <summary>
        /// Shown as it is, with no formatting here; currency and decimals must already be in the
        /// string.
        /// </summary>
        [Parameter] public string Amount { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "span");
            __builder.AddAttribute(1, "class", "price " + Class);
            __builder.AddContent(2, Amount);
            __builder.CloseElement();
        }
    }

    /// <summary>
    /// Uses the same image path scheme as PaymentSystemLogos. Its alt text comes from
    /// GraphHelper.GetName instead of the Name attribute.
    /// </summary>
    public class PaymentSystemLogo : BaseComponent
    {
        [Parameter] public PaymentSystem PaymentSystem { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "img");
            __builder.AddAttribute(1, "class", "payment-system-logo " + Class);
            __builder.AddAttribute(2, "src", $"./images/payment-systems/{PaymentSystem}.png");
            __builder.AddAttribute(3, "alt", GraphHelper.GetName(PaymentSystem));
            __builder.CloseElement();
        }
    }

    public class SubscriptionLimitHeader : BaseComponent
    {
        [Parameter] public SubscriptionLimit Limit { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "h3");
            __builder.AddAttribute(1, "class", "subscription-limit-header uppercase " + Class);
            // The text is Limit.ToString(); the uppercase class changes only how it looks.
            __builder.AddContent(2, Limit.ToString());
            __builder.CloseElement();
        }
    }

    /// <summary>
    /// A question mark that links to the help about what it stands beside.
    /// </summary>
    public class HelpIcon : BaseComponent
    {
        /// <summary>
        /// Used as the anchor's href unchanged. A click does a normal browser navigation, not the
        /// in-app navigation that HyperLink does with a Locator.
        /// </summary>
        [Parameter] public string Href { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "a");
            __builder.AddAttribute(1, "class", "help-icon " + Class);
            __builder.AddAttribute(2, "href", Href);
            __builder.AddContent(3, "?");
            __builder.CloseElement();
        }
    }

    /// <summary>
    /// The packages form: no operation binds or removes a package, so it shows only the form's
    /// pending state and errors.
    /// </summary>
    public class BindPackageFormView : BaseComponent
    {
        [Parameter] public BindPackageForm Model { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "bind-package-form column gap_2x " + Class);
            __builder.OpenComponent<Loader>(2);
            // A null Model counts as not requesting. The Loader has no content, so it shows the
            // spinner while a request is pending and nothing otherwise.
            __builder.AddAttribute(3, "IsLoading", Model?.IsRequesting ?? false);
            __builder.CloseComponent();
            __builder.OpenComponent<Common.FormError>(4);
            // With a null Model, FormErrors is null and FormError renders nothing.
            __builder.AddAttribute(5, "FormErrors", Model?.FormErrors);
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
