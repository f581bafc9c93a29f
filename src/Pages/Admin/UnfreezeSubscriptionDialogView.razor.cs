/*
 * Renders a confirmation dialog for unfreezing one user's subscription. A card shows a localized
 * heading and the user's email from the cascaded App. An AdminForm follows, with a submit command
 * bound to the user id and no input fields. Its layout matches the other admin dialogs: an outer
 * card holding a heading column, then the form.
 */
using calsalia.com.client;
using calsalia.com.client.Components.Common;
using calsalia.com.client.Pages.Admin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin
{
    public class UnfreezeSubscriptionDialogView : BaseComponent
    {

        [Parameter]
        public UnfreezeSubscriptionDialog Model { get; set; }


        [CascadingParameter]
        public App App { get; set; }

        [Inject]
        IStringLocalizer<AdminPage> Loc { get; set; }


        /// <summary>
        /// Read through Model each time, so Model must be assigned before the first render.
        /// </summary>
        public int UserId => Model.UserId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card container column gap_4x");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "column gap_1x");

            builder.OpenElement(4, "h2");
            builder.AddContent(5, Loc["Unfreeze Subscription"].Value);
            builder.CloseElement();

            builder.OpenElement(7, "lead");
            // Looks the user up on every render and throws if GetUser returns null.
            builder.AddContent(8, App.GetUser(UserId).Email);
            builder.CloseElement();

            builder.CloseElement();

            // The component passes itself as the form model because it has no fields of its own.
            builder.OpenComponent<AdminForm>(10);
            builder.AddAttribute(11, "Model", this);
            // It goes through AdminHelper and sends only the user id.
            builder.AddAttribute(12, "SubmitCommand",
                new Command<App>(app => AdminHelper.UnfreezeSubscription(app, UserId), null));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
