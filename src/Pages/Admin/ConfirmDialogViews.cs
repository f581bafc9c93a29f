/*
 * Builds the staff confirmation dialogs, each of which runs one operation on one user. The
 * abstract base renders a card with the localized Title, the user's e-mail looked up through
 * App.GetUser(UserId), and an AdminForm whose submit command calls the abstract Submit. Each
 * concrete view takes its own dialog model as a parameter, reads the user id from it and maps
 * Submit to one AdminHelper or AppHelper operation. The views declare no validation annotations,
 * so with the view as the form model the check before submitting has nothing to reject.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin;

/// <summary>
/// A staff dialog that only asks to confirm an operation on one user: its title, the user's
/// e-mail and the AdminForm buttons.
/// </summary>
public abstract class UserConfirmDialogView : BaseComponent
{
    [Inject] protected IStringLocalizer<AdminPage> Loc { get; set; }

    [CascadingParameter] public App App { get; set; }

    public abstract int UserId { get; }

    protected abstract string Title { get; }

    /// <summary>
    /// Receives the current App and returns the App that the operation produces. The base wraps
    /// this method in a Command for AdminForm to dispatch.
    /// </summary>
    protected abstract App Submit(App app);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card container column gap_4x");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "column gap_1x");
        builder.OpenElement(4, "h2");
        builder.AddContent(5, Title);
        builder.CloseElement();
        builder.OpenElement(6, "lead");
        // UserId comes from the subclass's Model, so Model must be set before the first render or
        // this lookup fails.
        builder.AddContent(7, App.GetUser(UserId).Email);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<AdminForm>(8);
        builder.AddAttribute(9, "Model", this);
        // The view itself is the form model. Submit is only wrapped here and runs later, when
        // AdminForm dispatches the command.
        builder.AddAttribute(10, "SubmitCommand", new Command<App>(Submit, null));
        builder.CloseComponent();
        builder.CloseElement();
    }
}

public class FreezeSubscriptionDialogView : UserConfirmDialogView
{
    [Parameter] public FreezeSubscriptioDialog Model { get; set; }
    public override int UserId => Model.UserId;
    protected override string Title => Loc["Freeze Subscription"];
    protected override App Submit(App app) => AdminHelper.FreezeSubscription(app, UserId);
}

public class EnablePaymentForOtherUsersDialogView : UserConfirmDialogView
{
    [Parameter] public EnablePaymentForOtherUsersDialog Model { get; set; }
    public override int UserId => Model.UserId;
    protected override string Title => Loc["Enable Payments For Other Users"];
    protected override App Submit(App app) => AppHelper.EnablePaymentForOtherUsers(app, UserId);
}

public class EnableSmallPaymentsDialogView : UserConfirmDialogView
{
    [Parameter] public EnableSmallPaymentsDialog Model { get; set; }
    public override int UserId => Model.UserId;
    protected override string Title => Loc["Enable Small Payments"];
    protected override App Submit(App app) => AppHelper.EnableSmallPayments(app, UserId);
}

public class OpenEnterpriseAccountDialogView : UserConfirmDialogView
{
    [Parameter] public OpenEnterpriseAccountDialog Model { get; set; }
    public override int UserId => Model.UserId;
    protected override string Title => Loc["Open Enterprise Account"];
    protected override App Submit(App app) => AppHelper.OpenEnterpriseAccount(app, UserId);
}

public class DisableCalsaLiaBalanceDialogView : UserConfirmDialogView
{
    [Parameter] public DisableCalsaLiaBalanceDialog Model { get; set; }
    public override int UserId => Model.UserId;
    protected override string Title => Loc["Disable CalsaLia Balance"];
    protected override App Submit(App app) => AppHelper.DisableCalsaLiaBalance(app, UserId);
}
