/*
 * Renders a staff dialog's Submit and Cancel buttons inside an edit context and runs the
 * data-annotation checks before submitting. When an EditForm above it cascades an EditContext, the
 * buttons join that form, so the validator checks the outer form's model. Otherwise the component
 * wraps the buttons in its own EditForm over Model. Submit validates and then dispatches
 * SubmitCommand followed by the modal-closing command; Cancel only sends the closing command.
 */
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin;

/// <summary>
/// The Submit and Cancel buttons of a staff dialog. Submit checks the annotations of the Model, of
/// the enclosing form when there is one, and when they hold dispatches SubmitCommand and closes the
/// dialog; Cancel only closes it.
/// </summary>
public class AdminForm : BaseComponent
{
    [Parameter] public object Model { get; set; }
    [Parameter] public IAction<App> SubmitCommand { get; set; }
    [CascadingParameter] public EditContext EnclosingEditContext { get; set; }

    [Inject] private IStringLocalizer<AdminPage> Loc { get; set; }

    /// <summary>
    /// Returns early when any annotation fails, so neither the command nor the close is dispatched.
    /// On success the command goes out before the dialog closes.
    /// </summary>
    private void Submit(EditContext editContext)
    {
        if (!editContext.Validate())
            return;

        DispatcherHelper.Dispatch(SubmitCommand, AppDispatcher);
        DispatcherHelper.Dispatch(CloseAppModalCommand.Instance, AppDispatcher);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The cascaded context takes precedence over Model: inside an outer EditForm, Model is
        // ignored and validation reads whatever model that form holds.
        if (EnclosingEditContext is not null)
        {
            // Registers data-annotation validation on the cascaded context, so Validate has the
            // model's annotation rules to check.
            __builder.OpenComponent<DataAnnotationsValidator>(0);
            __builder.CloseComponent();
            BuildButtons(__builder, 1, () => Submit(EnclosingEditContext));
        }
        else
        {
            __builder.OpenComponent<EditForm>(2);
            __builder.AddAttribute(3, "Model", Model);
            __builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(5);
                form.CloseComponent();
                BuildButtons(form, 6, () => Submit(context));
            }));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// The region keeps the fixed sequence numbers 0 to 15 inside apart from the caller's number (1
    /// or 6). Both buttons have type button, so neither click submits the form, and Submit runs
    /// only through OnClick.
    /// </summary>
    private void BuildButtons(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder, int sequence, Action submit)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "admin-form row gap_2x " + Class);
        builder.OpenComponent<Button>(2);
        builder.AddAttribute(3, "ButtonStyle", ButtonStyle.Primary);
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "Class", "admin-form__submit");
        builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create(this, submit));
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, Loc["Submit"])));
        builder.CloseComponent();
        builder.OpenComponent<Button>(9);
        builder.AddAttribute(10, "ButtonStyle", ButtonStyle.Secondary);
        builder.AddAttribute(11, "type", "button");
        builder.AddAttribute(12, "Class", "admin-form__cancel");
        builder.AddAttribute(13, "Command", CloseAppModalCommand.Instance);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, Loc["Cancel"])));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
