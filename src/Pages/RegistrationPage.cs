/*
 * Renders the registration page as a Blazor render tree: a heading, an email/password form, a link
 * to login and social login buttons. The form binds to the page itself, so the validation
 * attributes on Email and Password drive client-side checks through DataAnnotationsValidator. Only
 * a submit that passes those checks dispatches a register command carrying the current field
 * values. Errors supplied through the Model parameter are shown per field and for the whole form.
 * The login link is built from the current RegistrationLocator's ReturnTo.
 */
using calsalia.com.client.Components;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using static calsalia.com.client.Extensions.ValidationExtensions;

namespace calsalia.com.client.Pages;

[Page(PageType.Registration)]
public class RegistrationPage : BaseComponent
{
    /// <summary>
    /// Bound to the email input; the form's validator checks it, and an empty or malformed address
    /// blocks OnValidSubmit.
    /// </summary>
    [Required]
    [EmailAddress]
    public string    Email    { get; set; }
    /// <summary>
    /// The password must be present, 5 to 40 characters long and pass SingleWord; for example "abc"
    /// fails MinLength and a 41-character value fails StringLength.
    /// </summary>
    [Required]
    [StringLength(40)]
    [SingleWord]
    [MinLength(5)]
    public string    Password { get; set; }

    /// <summary>
    /// Supplied by an ancestor; Locator reads the current locator from it on every access.
    /// </summary>
    [CascadingParameter]
    public App App { get; set;}
    /// <summary>
    /// Errors handed to FormFieldError and FormError; the same instance is passed to each of them.
    /// </summary>
    [Parameter]
    public FormErrors Model { get; set; }

    /// <summary>
    /// The App's locator checked through VerifyType as a RegistrationLocator; its ReturnTo is
    /// passed on to the login link.
    /// </summary>
    public RegistrationLocator Locator => Verification.VerifyType<RegistrationLocator>(this.App.Locator);


    [Inject]
    IStringLocalizer<CommonResources> CommonLoc { get; set; } = default!;
    [Inject]
    IStringLocalizer<RegistrationPageResources> Loc { get; set; } = default!;

    /// <summary>
    /// Sequence numbers identify frames for render diffing, so each must stay a fixed literal and
    /// unique within its builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "landing-block column focus-column gap_4x tablet-centered");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "column tablet-centered");
        builder.OpenElement(4, "h1");
        // The cast turns the LocalizedString into its text; if no resource is found, the key
        // itself is shown.
        builder.AddContent(5, (string)Loc["Registration"]);
        builder.CloseElement();
        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "login-page__lead");
        builder.AddContent(9, (string)Loc["Register, purchase and manage subscription on the profile page"]);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "column gap_2x");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "block card shadow_level_three");
        builder.OpenComponent<EditForm>(15);
        // The page is the form's model, so its own annotated properties are what the validator
        // checks.
        builder.AddAttribute(16, "Model", this);
        builder.AddAttribute(17, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
        {
            // Runs only after validation succeeds; the lambda reads Email and Password at that
            // moment and hands registration to DispatchCommand.
            DispatchCommand((App app) => AppHelper.Register(app, Email, Password));
        }));
        // The form's content is built with its own builder, so its sequence numbers form a
        // separate range from the outer builder's.
        builder.AddAttribute(18, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            // Without this component the annotations on Email and Password would not be checked.
            form.OpenComponent<DataAnnotationsValidator>(19);
            form.CloseComponent();

            form.OpenElement(21, "div");
            form.AddAttribute(22, "class", "column gap_2x");

            form.OpenElement(23, "label");
            form.AddAttribute(24, "class", "column gap_half");
            form.OpenElement(25, "span");
            form.AddAttribute(26, "class", "caption");
            form.AddContent(27, (string)CommonLoc["Email"]);
            form.AddContent(28, ":");
            form.CloseElement();
            form.OpenComponent<InputText>(30);
            form.AddAttribute(31, "id", "email");
            form.AddAttribute(32, "type", "email");
            form.AddAttribute(33, "Value", Email);
            // Two-way binding: ValueChanged writes input back to the property, and ValueExpression
            // names the field the EditContext tracks for validation.
            form.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { Email = value; }));
            form.AddAttribute(35, "ValueExpression", (Expression<Func<string>>)(() => Email));
            form.CloseComponent();
            form.OpenComponent<ValidationMessage<string>>(37);
            // Uses the same expression as the input, so messages for the Email field appear here.
            form.AddAttribute(38, "For", (Expression<Func<string>>)(() => Email));
            form.CloseComponent();
            form.OpenComponent<FormFieldError>(40);
            // Looks up entries under the "Email" key in Model, apart from the annotation messages.
            form.AddAttribute(41, "Field", "Email");
            form.AddAttribute(42, "FormErrors", Model);
            form.CloseComponent();
            form.CloseElement();

            form.OpenElement(44, "label");
            form.AddAttribute(45, "class", "column gap_half");
            form.OpenElement(46, "span");
            form.AddAttribute(47, "class", "caption");
            form.AddContent(48, (string)CommonLoc["Password"]);
            form.AddContent(49, ":");
            form.CloseElement();
            form.OpenComponent<InputText>(51);
            form.AddAttribute(52, "id", "password");
            form.AddAttribute(53, "type", "Password");
            form.AddAttribute(54, "Value", Password);
            form.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { Password = value; }));
            form.AddAttribute(56, "ValueExpression", (Expression<Func<string>>)(() => Password));
            form.CloseComponent();
            form.OpenComponent<ValidationMessage<string>>(58);
            form.AddAttribute(59, "For", (Expression<Func<string>>)(() => Password));
            form.CloseComponent();
            form.OpenComponent<FormFieldError>(61);
            form.AddAttribute(62, "Field", "Password");
            form.AddAttribute(63, "FormErrors", Model);
            form.CloseComponent();
            form.CloseElement();

            // Shows Model errors that belong to the form as a whole rather than to one field.
            form.OpenComponent<FormError>(65);
            form.AddAttribute(66, "FormErrors", Model);
            form.CloseComponent();

            form.OpenElement(68, "div");
            form.AddAttribute(69, "class", "row gap_2x column left-aligned tablet-row tablet-space-between tablet-centered");
            form.OpenComponent<SubmitButton>(70);
            form.AddAttribute(71, "ChildContent", (RenderFragment)(button => button.AddContent(72, (string)Loc["Create Account"])));
            form.CloseComponent();
            form.OpenElement(74, "div");
            form.AddAttribute(75, "class", "row centered gap_sizeofspace");
            form.AddMarkupContent(76, "<span class=\"caption primary tablet-or-wider\">→</span>");
            form.OpenComponent<HyperLink>(77);
            form.AddAttribute(78, "Class", "caption");
            form.AddAttribute(79, "LinkStyle", LinkStyle.Primary);
            // Carries the registration ReturnTo into the login locator, so the link leads to login
            // with the same return destination.
            form.AddAttribute(80, "Locator", new LoginLocator(Locator.ReturnTo));
            form.AddAttribute(81, "ChildContent", (RenderFragment)(link => link.AddContent(82, (string)Loc["I have an account"])));
            form.CloseComponent();
            form.CloseElement();
            form.CloseElement();

            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        // Placed outside the EditForm, so these buttons are not part of its validation or submit.
        builder.OpenComponent<SocialLoginButtons>(84);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
