/*
 * Builds the two staff dialogs that change a user's subscription, plus a select over every
 * subscription limit that both dialogs share. Each dialog view is the model of its own EditForm,
 * so the nested AdminForm receives the cascaded EditContext and validates the view's annotated
 * properties before dispatching. The extend dialog takes a limit and a month count; the convert
 * dialog takes only a limit. Both default the limit to Pro.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin;

/// <summary>
/// Extends a user's subscription by a number of months at a limit; the component is the form's
/// model.
/// </summary>
public class ExtendSubscriptionDialogView : BaseComponent
{
    [Inject] private IStringLocalizer<AdminPage> Loc { get; set; }

    [Parameter] public ExtendSubscriptionDialog Model { get; set; }

    [CascadingParameter] public App App { get; set; }

    public SubscriptionLimit Limit { get; set; } = SubscriptionLimit.Pro;

    /// <summary>
    /// Kept as text so the form can show a message for bad input. The pattern must match the whole
    /// value, so 1 to 3 digits pass: "12" gives 12 months, while "1000", "-1" or "1.5" fail.
    /// Required rejects an empty box, so int.Parse at submit only sees 0 to 999.
    /// </summary>
    [Required]
    [RegularExpression("[0-9]{1,3}", ErrorMessage = "The Months field must be a whole number of months.")]
    public string Months { get; set; }

    public int UserId => Model.UserId;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The EditForm's context argument is unused here; AdminForm picks up the same context as a
        // cascading parameter.
        RenderFragment<EditContext> formContent = editContext => content =>
        {
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "card container column gap_4x");
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "column gap_1x");
            content.OpenElement(8, "h2");
            content.AddContent(9, Loc["Extend Subscription"].Value);
            content.CloseElement();
            content.OpenElement(10, "lead");
            content.AddContent(11, App.GetUser(UserId).Email);
            content.CloseElement();
            SubscriptionLimitSelect.Build(content, 12, Loc["Limit"].Value, () => Limit);
            content.OpenComponent<FormTextField>(13);
            content.AddAttribute(14, "Title", Loc["Months"].Value);
            content.AddAttribute(15, "For", (Expression<Func<string>>)(() => Months));
            content.AddAttribute(16, "FormErrors", FormErrors.Default);
            content.CloseComponent();
            content.CloseElement();
            content.OpenComponent<AdminForm>(17);
            content.AddAttribute(18, "Model", this);
            // The lambda reads Limit and Months when the command runs, so it uses the values in
            // the form at submit time. AdminForm dispatches only after validation, which keeps
            // int.Parse from seeing text outside the pattern.
            content.AddAttribute(19, "SubmitCommand", new Command<App>(app => AdminHelper.ExtendSubscription(app, UserId, Limit, int.Parse(Months)), null));
            content.CloseComponent();
            content.CloseElement();
        };

        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "class", "column gap_2x");
        builder.AddAttribute(2, "Model", this);
        builder.AddAttribute(3, "ChildContent", formContent);
        builder.CloseComponent();
    }
}

/// <summary>
/// Moves a user's subscription to another limit.
/// </summary>
public class ConvertSubscriptionDialogView : BaseComponent
{
    [Inject] private IStringLocalizer<AdminPage> Loc { get; set; }

    [Parameter] public ConvertSubscriptionDialog Model { get; set; }

    [CascadingParameter] public App App { get; set; }

    /// <summary>
    /// No property of this view carries annotations, so the nested AdminForm's check has nothing to
    /// reject, and Submit converts to whichever limit is selected.
    /// </summary>
    public SubscriptionLimit Limit { get; set; } = SubscriptionLimit.Pro;

    public int UserId => Model.UserId;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderFragment<EditContext> formContent = editContext => content =>
        {
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "card container column gap_4x");
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "column gap_1x");
            content.OpenElement(8, "h2");
            content.AddContent(9, Loc["Convert Subscription"].Value);
            content.CloseElement();
            content.OpenElement(10, "lead");
            content.AddContent(11, App.GetUser(UserId).Email);
            content.CloseElement();
            SubscriptionLimitSelect.Build(content, 12, Loc["Limit"].Value, () => Limit);
            // Closes the title block, so the AdminForm buttons sit below it inside the card.
            content.CloseElement();
            content.OpenComponent<AdminForm>(13);
            content.AddAttribute(14, "Model", this);
            content.AddAttribute(15, "SubmitCommand", new Command<App>(app => AdminHelper.ConvertSubscription(app, UserId, Limit), null));
            content.CloseComponent();
            content.CloseElement();
        };

        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "class", "column gap_2x");
        builder.AddAttribute(2, "Model", this);
        builder.AddAttribute(3, "ChildContent", formContent);
        builder.CloseComponent();
    }
}

/// <summary>
/// Shared by both dialogs. The region lets each caller pass one sequence number (12 in both) while
/// the fixed numbers 0 to 7 inside stay separate.
/// </summary>
public static class SubscriptionLimitSelect
{
    /// <summary>
    /// A select of every subscription limit, bound to the property that For points at.
    /// </summary>
    public static void Build(RenderTreeBuilder builder, int sequence, string title, Expression<Func<SubscriptionLimit>> @for)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<FormSelectInput<SubscriptionLimit>>(0);
        builder.AddAttribute(1, "Title", title);
        builder.AddAttribute(2, "For", @for);
        builder.AddAttribute(3, "FormErrors", FormErrors.Default);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(options =>
        {
            // Adds one option per enum member, in the order Enum.GetValues returns, with the
            // member's name as its text.
            foreach (var limit in Enum.GetValues<SubscriptionLimit>())
            {
                options.OpenElement(5, "option");
                options.AddAttribute(6, "value", limit);
                options.AddContent(7, limit.ToString());
                options.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
