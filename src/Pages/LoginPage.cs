/*
 * Renders the sign-in form with the page instance itself as the EditForm model, so
 * DataAnnotationsValidator checks the attributes on Email and Password. Only a valid submit
 * dispatches app.Login with the two typed values. Backend errors come in through Model and are
 * shown per field by FormFieldError and for the whole form by FormError. Links lead to
 * registration, carrying the current locator's ReturnTo, and to password recovery. The social
 * sign-in buttons sit under the card.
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

namespace calsalia.com.client.Pages;

/// <summary>
/// Sign-in with e-mail and password, built like the registration page; after the login the app
/// goes on to the locator's ReturnTo.
/// </summary>
[Page(PageType.Login)]
public class LoginPage : BaseComponent
{
    /// <summary>
    /// Filled by the input that AddField builds for it, and read by the submit callback.
    /// </summary>
    [Required]
    [EmailAddress]
    public string Email { get; set; }

    [Required]
    public string Password { get; set; }

    /// <summary>
    /// Locator dereferences App without a check, so the page needs an App cascaded from above.
    /// </summary>
    [CascadingParameter]
    public App App { get; set; }
    /// <summary>
    /// The page never reads these errors itself; it forwards them to FormError and to every
    /// FormFieldError.
    /// </summary>
    [Parameter]
    public FormErrors Model { get; set; }

    /// <summary>
    /// Throws InvalidOperationException when the app's current locator is of another type. It is
    /// read while the registration link renders.
    /// </summary>
    public LoginLocator Locator => Verification.VerifyType<LoginLocator>(this.App.Locator);

    [Inject]
    IStringLocalizer<CommonResources> CommonLoc { get; set; } = default!;
    [Inject]
    IStringLocalizer<LoginPageResources> Loc { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "landing-block column focus-column gap_4x tablet-centered");
        builder.OpenElement(2, "h1");
        builder.AddContent(3, (string)Loc["Login"]);
        builder.CloseElement();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "column gap_2x");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "block card shadow_level_three");
        builder.OpenComponent<EditForm>(8);
        // Passing this makes the EditContext validate the properties of this component instance.
        builder.AddAttribute(9, "Model", this);
        // Fires only after validation passes. Email and Password are read when the callback runs,
        // so they hold the latest input.
        builder.AddAttribute(10, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
            DispatchCommand(app => app.Login(Email, Password))));
        builder.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenComponent<DataAnnotationsValidator>(12);
            form.CloseComponent();
            form.OpenElement(13, "div");
            form.AddAttribute(14, "class", "column gap_2x");
            // Each call gets its own outer sequence number, and AddField opens a region with it,
            // so both fields can reuse the same inner numbers.
            AddField(form, 15, CommonLoc["Email"], "email", "email", Email, value => Email = value, () => Email, "Email");
            AddField(form, 16, CommonLoc["Password"], "password", "password", Password, value => Password = value, () => Password, "Password");
            form.OpenComponent<FormError>(17);
            form.AddAttribute(18, "FormErrors", Model);
            form.CloseComponent();

            form.OpenElement(19, "div");
            form.AddAttribute(20, "class", "row gap_2x column left-aligned tablet-row tablet-space-between tablet-centered");
            form.OpenComponent<SubmitButton>(21);
            form.AddAttribute(22, "ChildContent", (RenderFragment)(button => button.AddContent(23, (string)Loc["Login"])));
            form.CloseComponent();
            form.OpenComponent<HyperLink>(24);
            form.AddAttribute(25, "Class", "caption");
            form.AddAttribute(26, "LinkStyle", LinkStyle.Primary);
            // The new locator takes over this login's ReturnTo.
            form.AddAttribute(27, "Locator", new RegistrationLocator(Locator.ReturnTo));
            form.AddAttribute(28, "ChildContent", (RenderFragment)(link => link.AddContent(29, (string)Loc["Create an account"])));
            form.CloseComponent();
            form.OpenComponent<HyperLink>(30);
            form.AddAttribute(31, "Class", "caption");
            form.AddAttribute(32, "LinkStyle", LinkStyle.Primary);
            form.AddAttribute(33, "Locator", NavigationHelper.GetLocator(PageType.RecoverPassword));
            form.AddAttribute(34, "ChildContent", (RenderFragment)(link => link.AddContent(35, (string)Loc["Forgot password?"])));
            form.CloseComponent();
            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenComponent<SocialLoginButtons>(36);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// One labelled input with its validation message and the backend's error for the field.
    /// </summary>
    private void AddField(RenderTreeBuilder form, int sequence, string label, string id, string type, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression, string field)
    {
        // Sequence numbers start again at 0 inside the region, which lets one method body serve
        // both fields.
        form.OpenRegion(sequence);
        form.OpenElement(0, "label");
        form.AddAttribute(1, "class", "column gap_half");
        form.OpenElement(2, "span");
        form.AddAttribute(3, "class", "caption");
        form.AddContent(4, label + ":");
        form.CloseElement();
        form.OpenComponent<InputText>(5);
        form.AddAttribute(6, "id", id);
        form.AddAttribute(7, "type", type);
        // Value, ValueChanged and ValueExpression together are what bind-Value would generate.
        // ValueExpression also names the field for the EditContext, and the same expression tells
        // ValidationMessage which messages to show.
        form.AddAttribute(8, "Value", value);
        // The page is the callback's receiver, and setValue writes the typed text into the bound
        // property.
        form.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        form.AddAttribute(10, "ValueExpression", valueExpression);
        form.CloseComponent();
        form.OpenComponent<ValidationMessage<string>>(11);
        form.AddAttribute(12, "For", valueExpression);
        form.CloseComponent();
        form.OpenComponent<FormFieldError>(13);
        form.AddAttribute(14, "Field", field);
        form.AddAttribute(15, "FormErrors", Model);
        form.CloseComponent();
        form.CloseElement();
        form.CloseRegion();
    }
}
