/*
 * Renders an admin dialog for changing one user's CalsaLia balance. An EditForm is bound to this
 * component, and a single FormTextField edits AddSubtractBalance. The heading shows the user's
 * email from the cascaded App. The AdminForm's submit command sends the user id and the entered
 * text to AppHelper.AddSubtractCalsaLiaBalance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using calsalia.com.client.Components.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin;

public class AddSubtractCalsaLiaBalanceDialogView : BaseComponent
{
	[Inject]
	private IStringLocalizer<AdminPage> Loc { get; set; }

	[Parameter]
	public AddSubtractCalsaLiaBalanceDialog Model { get; set; }

	[CascadingParameter]
	public App App { get; set; }

	/// <summary>
	/// A single token of 1 to 20 characters that must also pass the Number check. It stays a
	/// string, and AppHelper receives it unparsed.
	/// </summary>
	[Required]
	[SingleWord]
	[Number]
	[StringLength(20, MinimumLength = 1)]
	public string AddSubtractBalance { get; set; }

	public int UserId => Model.UserId;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Identifies the property the FormTextField targets. It is captured by the fragment below.
		Expression<Func<string>> balanceField = () => AddSubtractBalance;

		RenderFragment<EditContext> formContent = editContext => content =>
		{
			content.OpenElement(4, "div");
			content.AddAttribute(5, "class", "card container column gap_4x");
			content.OpenElement(6, "div");
			content.AddAttribute(7, "class", "column gap_1x");
			content.OpenElement(8, "h2");
			content.AddContent(9, Loc["Add/Subtract CalsaLia Balance"].Value);
			content.CloseElement();
			content.OpenElement(10, "lead");
			content.AddContent(11, App.GetUser(UserId).Email);
			content.CloseElement();
			content.OpenComponent<FormTextField>(12);
			content.AddAttribute(13, "Title", Loc["Add/Subtract Balance"].Value);
			content.AddAttribute(14, "For", balanceField);
			content.AddAttribute(15, "FormErrors", FormErrors.Default);
			content.CloseComponent();
			content.CloseElement();
			content.OpenComponent<AdminForm>(16);
			content.AddAttribute(17, "Model", this);
			// AddSubtractBalance is read when the command runs, so the submitted value is whatever
			// the field holds at submit time.
			content.AddAttribute(18, "SubmitCommand", new Command<App>(app => AppHelper.AddSubtractCalsaLiaBalance(app, UserId, AddSubtractBalance), null));
			content.CloseComponent();
			content.CloseElement();
		};

		// The form's model is this component, which carries the annotated balance property.
		builder.OpenComponent<EditForm>(0);
		builder.AddAttribute(1, "class", "column gap_2x");
		builder.AddAttribute(2, "Model", this);
		builder.AddAttribute(3, "ChildContent", formContent);
		builder.CloseComponent();
	}
}
