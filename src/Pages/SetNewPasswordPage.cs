/*
 * Renders the page for choosing a new password after recovery, with a single validated field. The
 * email and old password are not typed in; they are read from the App's locator when it is a
 * SetNewPasswordAfterRecoverLocator. A valid submit dispatches a password change using those
 * values and the new password, and field errors from the Model parameter are shown under the
 * input.
 */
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

[Page(PageType.SetNewPasswordAfterRecover)]
public class SetNewPasswordPage : BaseComponent
{
    /// <summary>
    /// Same rules as the registration password: required, 5 to 40 characters and SingleWord.
    /// </summary>
    [Required]
    [StringLength(40)]
    [SingleWord]
    [MinLength(5)]
    public string NewPassword { get; set; }

    [Parameter]
    public FormErrors Model { get; set; }

    [CascadingParameter]
    public App App { get; set; }

    /// <summary>
    /// Both properties pattern-match the locator; with any other locator type they return empty
    /// strings, and those empty strings are what the change-password command receives.
    /// </summary>
    public    string Email       => this.App.Locator is SetNewPasswordAfterRecoverLocator locator ? locator.Email : string.Empty;
    public    string OldPassword => this.App.Locator is SetNewPasswordAfterRecoverLocator locator ? locator.Password : string.Empty;

    [Inject]
    IStringLocalizer<SetNewPasswordPageResources> Loc { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "landing-block column focus-column gap_4x tablet-centered");
        builder.OpenElement(2, "h1");
        builder.AddContent(3, (string)Loc["Set New Password"]);
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "block card shadow_level_three");
        builder.OpenComponent<EditForm>(7);
        builder.AddAttribute(8, "Model", this);
        builder.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
        {
            // Reached only when NewPassword passes validation; Email and OldPassword are read from
            // the locator at submit time.
            DispatchCommand((App app) => AppHelper.ChangePassword(app, Email, OldPassword, NewPassword));
        }));
        builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenComponent<DataAnnotationsValidator>(11);
            form.CloseComponent();

            form.OpenElement(13, "label");
            form.AddAttribute(14, "class", "column gap_half");
            form.OpenElement(15, "span");
            form.AddAttribute(16, "class", "caption");
            form.AddContent(17, (string)Loc["New Password"]);
            form.CloseElement();
            form.OpenComponent<InputText>(19);
            form.AddAttribute(20, "type", "password");
            form.AddAttribute(21, "Value", NewPassword);
            form.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { NewPassword = value; }));
            form.AddAttribute(23, "ValueExpression", (Expression<Func<string>>)(() => NewPassword));
            form.CloseComponent();
            form.OpenComponent<ValidationMessage<string>>(25);
            form.AddAttribute(26, "For", (Expression<Func<string>>)(() => NewPassword));
            form.CloseComponent();
            form.OpenComponent<FormFieldError>(28);
            // Model errors are looked up under "Password", not under the property name
            // NewPassword.
            form.AddAttribute(29, "Field", "Password");
            form.AddAttribute(30, "FormErrors", Model);
            form.CloseComponent();
            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
