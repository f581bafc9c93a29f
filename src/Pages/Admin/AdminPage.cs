/*
 * Shows the staff search form: an e-mail box and a Search button whose submit dispatches a user
 * search. The page component itself is the form's model. The text box writes each change back into
 * Email, so the search uses the latest typed value.
 */
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.Linq.Expressions;

namespace calsalia.com.client.Pages.Admin;

/// <summary>
/// The staff's page: find a user by e-mail and open the user admin page.
/// </summary>
[Page(PageType.Admin)]
public class AdminPage : BaseComponent
{
    public string Email { get; set; }

    [Inject]
    private IStringLocalizer<AdminPage> Loc { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "admin-page landing-block column focus-column gap_4x");
        builder.OpenElement(2, "h1");
        builder.AddContent(3, Loc["Find User"]);
        builder.CloseElement();
        builder.OpenComponent<EditForm>(4);
        builder.AddAttribute(5, "Model", this);
        // OnSubmit runs on every submit without any validation, so an empty Email is still passed
        // to SearchUser. Email is read when the command runs, not when the form is built.
        builder.AddAttribute(6, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, () => DispatchCommand(app => app.SearchUser(Email))));
        builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenElement(8, "div");
            form.AddAttribute(9, "class", "row gap_2x");
            form.OpenComponent<InputText>(10);
            form.AddAttribute(11, "id", "email");
            form.AddAttribute(12, "type", "email");
            form.AddAttribute(13, "placeholder", Loc["Email"].Value);
            form.AddAttribute(14, "Value", Email);
            form.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Email = value));
            // InputText needs this expression to identify its field in the edit context, and it
            // throws without one.
            form.AddAttribute(16, "ValueExpression", (Expression<Func<string>>)(() => Email));
            form.CloseComponent();
            form.OpenComponent<SubmitButton>(17);
            form.AddAttribute(18, "ChildContent", (RenderFragment)(button => button.AddContent(19, Loc["Search"])));
            form.CloseComponent();
            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
