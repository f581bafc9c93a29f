/*
 * Renders an admin dialog for adding a custom promo code for one user. An EditForm is bound to
 * this component, and two FormTextFields edit its annotated string properties. The card heading
 * shows the user's email, looked up through the cascaded App. The AdminForm's submit command
 * passes the user id and both entered strings, unparsed, to AppHelper.AddCustomPromoCode.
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

public class AddCustomPromoCodeDialogView : BaseComponent
{
	[Inject] private IStringLocalizer<AdminPage> Loc { get; set; }

	[Parameter] public AddCustomPromoCodeDialog Model { get; set; }

	[CascadingParameter] public App App { get; set; }

	/// <summary>
	/// Must be present and 2 to 10 characters long; for example "A" is too short and an
	/// 11-character code is too long.
	/// </summary>
	[Required]
	[SingleWord]
	[StringLength(10,
		MinimumLength = 2,
		ErrorMessage = "PromoCode length should be between 2 and 10 symbols")]
	public string CustomPromoCodeString { get; set; }

	/// <summary>
	/// Kept as text and handed to AppHelper unparsed. Its length rule is also 2 to 10 characters,
	/// so a one-character value such as "5" fails it.
	/// </summary>
	[Required]
	[SingleWord]
	[StringLength(10,
		MinimumLength = 2,
		ErrorMessage = "Comission can't greater than 25%")]
	public string Discount { get; set; }
	public int UserId => Model.UserId;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Each expression tells a FormTextField which property of this component it targets. They
		// are built on each render and captured by the fragment below.
		Expression<Func<string>> promoCodeField = () => CustomPromoCodeString;
		Expression<Func<string>> discountField = () => Discount;

		// The fragment renders into its own builder, so its sequence numbers need not continue
		// from the outer ones. It receives the EditContext but does not use it.
		RenderFragment<EditContext> formContent = editContext => content =>
		{
			content.OpenElement(4, "div");
			content.AddAttribute(5, "class", "card container column gap_4x");
			content.OpenElement(6, "div");
			content.AddAttribute(7, "class", "column gap_1x");
			content.OpenElement(8, "h2");
			content.AddContent(9, Loc["Add Custom Promo Code"].Value);
			content.CloseElement();
			content.OpenElement(10, "lead");
			content.AddContent(11, App.GetUser(UserId).Email);
			content.CloseElement();
			content.OpenComponent<FormTextField>(12);
			content.AddAttribute(13, "Title", Loc["Custom Promo Code"].Value);
			content.AddAttribute(14, "For", promoCodeField);
			content.AddAttribute(15, "FormErrors", FormErrors.Default);
			content.CloseComponent();
			content.OpenComponent<FormTextField>(16);
			content.AddAttribute(17, "Title", Loc["Discount"].Value);
			content.AddAttribute(18, "For", discountField);
			content.AddAttribute(19, "FormErrors", FormErrors.Default);
			content.CloseComponent();
			content.CloseElement();
			content.OpenComponent<AdminForm>(20);
			content.AddAttribute(21, "Model", this);
			// The lambda reads both properties when the command runs, so it submits what the
			// inputs hold at that moment, not at render time.
			content.AddAttribute(22, "SubmitCommand", new Command<App>(app => AppHelper.AddCustomPromoCode(app, UserId, CustomPromoCodeString, Discount), null));
			content.CloseComponent();
			content.CloseElement();
		};

		// Binding the EditForm to this component makes the properties above the form's model.
		builder.OpenComponent<EditForm>(0);
		builder.AddAttribute(1, "class", "column gap_2x");
		builder.AddAttribute(2, "Model", this);
		builder.AddAttribute(3, "ChildContent", formContent);
		builder.CloseComponent();
	}
}
