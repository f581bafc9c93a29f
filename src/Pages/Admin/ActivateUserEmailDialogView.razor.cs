/*
 * Renders a card where an admin activates a user's email. The card shows a heading, the user's
 * email looked up through the cascaded App, and an AdminForm whose submit command confirms the
 * email through AppHelper.ConfirmUserEmail. Both the email lookup and the command take the user id
 * from Model, so Model and App must be set before the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin;

public class ActivateUserEmailDialogView : BaseComponent
{
	[Inject] private IStringLocalizer<AdminPage> Loc { get; set; }

	[Parameter] public ActivateUserEmailDialog Model { get; set; }
	[CascadingParameter] public App App { get; set; }

	/// <summary>
	/// Reads through Model on every access, so a null Model throws on first use while rendering.
	/// </summary>
	public int UserId => Model.UserId;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "card container column gap_4x");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "column gap_1x");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, Loc["Activate email"].Value);
		builder.CloseElement();
		builder.OpenElement(6, "lead");
		// The user is looked up again on every render rather than cached by this component.
		builder.AddContent(7, App.GetUser(UserId).Email);
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenComponent<AdminForm>(8);
		builder.AddAttribute(9, "Model", this);
		// The lambda reads UserId when the command runs, not when it is built, so it uses whatever
		// Model holds at submit time.
		builder.AddAttribute(10, "SubmitCommand", new Command<App>(app => AppHelper.ConfirmUserEmail(app, UserId), null));
		builder.CloseComponent();
		builder.CloseElement();
	}
}
