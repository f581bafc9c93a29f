/*
 * Renders the body of whichever dialog Model holds by testing its runtime type against a chain of
 * dialog classes and emitting the matching markup or child view. Most branches pass the dialog
 * object itself to a dedicated view component as that view's Model. The edit-affiliate,
 * yes/no/cancel and zoomed-image branches build their markup inline. Confirming and closing go
 * through commands the dialog carries or, for the zoomed image, through DispatchCommand. A type
 * that matches no branch ends in an exception, so every new dialog class needs its own branch
 * here.
 */
using calsalia.com.client.Pages.Admin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;

namespace calsalia.com.client.Components
{
    public class DialogView : BaseComponent
    {
        /// <summary>
        /// Read on every render, so swapping in a dialog of another type switches branch on the
        /// next render.
        /// </summary>
        [Parameter]
        public IDialog Model { get; set; }

        [Inject]
        private IStringLocalizer<CommonResources> Loc { get; set; }

        /// <summary>
        /// Each branch uses its own block of sequence numbers, so the diff treats a change of
        /// dialog as different content instead of patching one dialog's elements into another's. A
        /// new branch needs numbers not used anywhere else in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The first matching type test wins, so if one dialog class ever derives from another,
            // the derived test must sit above the base one or the base branch will capture it.
            if (Model is EditAffiliateDialog editAffiliateDialog)
            {
                __builder.OpenElement(0, "div");
                // Class comes from the base component and is appended after the fixed classes; if
                // it is null, string concatenation adds nothing and leaves a trailing space.
                __builder.AddAttribute(1, "class", "edit-affiliate-dialog primary-card container column gap_4x " + Class);
                __builder.OpenElement(2, "h2");
                __builder.AddContent(3, (string)Loc["Edit Affiliate"]);
                __builder.CloseElement();
                __builder.OpenComponent<AffiliateFormView>(5);
                // The form receives the dialog's own input, error list and submit command, so the
                // dialog object, not this view, owns the form state and the save action.
                __builder.AddAttribute(6, "Input", editAffiliateDialog.Input);
                __builder.AddAttribute(7, "FormErrors", editAffiliateDialog.Errors);
                __builder.AddAttribute(8, "SubmitCommand", editAffiliateDialog.SubmitCommand);
                __builder.AddAttribute(9, "SubmitButtonHeader", (string)Loc["Save"]);
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            else if (Model is ExtendSubscriptionDialog extendSubscriptionDialog)
            {
                __builder.OpenComponent<ExtendSubscriptionDialogView>(10);
                __builder.AddAttribute(11, "Model", extendSubscriptionDialog);
                __builder.CloseComponent();
            }
            else if (Model is FreezeSubscriptioDialog freezeModel)
            {
                __builder.OpenComponent<FreezeSubscriptionDialogView>(12);
                __builder.AddAttribute(13, "Model", freezeModel);
                __builder.CloseComponent();
            }
            else if (Model is UnfreezeSubscriptionDialog unfreezeModel)
            {
                __builder.OpenComponent<UnfreezeSubscriptionDialogView>(14);
                __builder.AddAttribute(15, "Model", unfreezeModel);
                __builder.CloseComponent();
            }
            else if (Model is ConvertSubscriptionDialog convertModel)
            {
                __builder.OpenComponent<ConvertSubscriptionDialogView>(16);
                __builder.AddAttribute(17, "Model", convertModel);
                __builder.CloseComponent();
            }
            else if (Model is ActivateUserEmailDialog activateModel)
            {
                __builder.OpenComponent<ActivateUserEmailDialogView>(18);
                __builder.AddAttribute(19, "Model", activateModel);
                __builder.CloseComponent();
            }
            else if (Model is RegisterAsAffiliateManuallyDialog registerModel)
            {
                __builder.OpenComponent<RegisterAsAffiliateDialogView>(20);
                __builder.AddAttribute(21, "Model", registerModel);
                __builder.CloseComponent();
            }
            else if (Model is EnablePaymentForOtherUsersDialog enablePaymentForOtherUsersDialog)
            {
                __builder.OpenComponent<EnablePaymentForOtherUsersDialogView>(22);
                __builder.AddAttribute(23, "Model", enablePaymentForOtherUsersDialog);
                __builder.CloseComponent();
            }
            else if (Model is EnableSmallPaymentsDialog enableSmallPaymentsDialog)
            {
                __builder.OpenComponent<EnableSmallPaymentsDialogView>(24);
                __builder.AddAttribute(25, "Model", enableSmallPaymentsDialog);
                __builder.CloseComponent();
            }
            else if (Model is OpenEnterpriseAccountDialog openEnterpriseAccountDialog)
            {
                __builder.OpenComponent<OpenEnterpriseAccountDialogView>(26);
                __builder.AddAttribute(27, "Model", openEnterpriseAccountDialog);
                __builder.CloseComponent();
            }
            else if (Model is AddCustomPromoCodeDialog addCustomPromoCodeDialog)
            {
                __builder.OpenComponent<AddCustomPromoCodeDialogView>(28);
                __builder.AddAttribute(29, "Model", addCustomPromoCodeDialog);
                __builder.CloseComponent();
            }
            else if (Model is OpenCalsaLiaBalanceDialog openBalanceDialog)
            {
                __builder.OpenComponent<OpenCalsaLiaBalanceDialogView>(30);
                __builder.AddAttribute(31, "Model", openBalanceDialog);
                __builder.CloseComponent();
            }
            else if (Model is DisableCalsaLiaBalanceDialog disableBalanceDialog)
            {
                __builder.OpenComponent<DisableCalsaLiaBalanceDialogView>(32);
                __builder.AddAttribute(33, "Model", disableBalanceDialog);
                __builder.CloseComponent();
            }
            else if (Model is AddSubtractCalsaLiaBalanceDialog addSubtractBalanceDialog)
            {
                __builder.OpenComponent<AddSubtractCalsaLiaBalanceDialogView>(34);
                __builder.AddAttribute(35, "Model", addSubtractBalanceDialog);
                __builder.CloseComponent();
            }
            else if (Model is YesNoCancelDialog question)
            {
                // Only two buttons are rendered: Yes runs OkCommand and Cancel runs CancelCommand.
                // The message is added as text, so any markup in it is shown encoded.
                __builder.OpenElement(42, "div");
                __builder.AddAttribute(43, "class", "yes-no-cancel-dialog card container column gap_4x " + Class);
                __builder.OpenElement(44, "p");
                __builder.AddContent(45, question.Message);
                __builder.CloseElement();
                __builder.OpenElement(46, "div");
                __builder.AddAttribute(47, "class", "row gap_2x");
                __builder.OpenComponent<Common.Button>(48);
                __builder.AddAttribute(49, "ButtonStyle", Common.ButtonStyle.Primary);
                __builder.AddAttribute(50, "Command", question.OkCommand);
                // ChildContent is a fragment run with the button's own builder, so its sequence
                // number belongs to that inner tree.
                __builder.AddAttribute(51, "ChildContent", (RenderFragment)(content => content.AddContent(52, (string)Loc["Yes"])));
                __builder.CloseComponent();
                __builder.OpenComponent<Common.Button>(53);
                __builder.AddAttribute(54, "ButtonStyle", Common.ButtonStyle.Secondary);
                __builder.AddAttribute(55, "Command", question.CancelCommand);
                __builder.AddAttribute(56, "ChildContent", (RenderFragment)(content => content.AddContent(57, (string)Loc["Cancel"])));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else if (Model is ZoomedImageDialog image)
            {
                __builder.OpenElement(36, "div");
                __builder.AddAttribute(37, "class", "zoomed-image-dialog");
                __builder.OpenElement(38, "img");
                __builder.AddAttribute(39, "class", "zoomed-image-dialog__img");
                __builder.AddAttribute(40, "src", image.ImagePath);
                // Clicking the enlarged image itself closes the dialog by dispatching CloseDialog
                // to the app; this branch has no separate close control.
                __builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    DispatchCommand(app => app.CloseDialog());
                }));
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                // A dialog type without a branch throws with its type name. A null Model fails
                // every test and also reaches here, where GetType itself throws a
                // NullReferenceException.
                throw new NotImplementedException(Model.GetType().Name);
            }
        }
    }
}
