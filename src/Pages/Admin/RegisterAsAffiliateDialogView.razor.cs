/*
 * Renders a confirmation dialog for registering one user as an affiliate by hand. A card shows a
 * localized heading and the user's email, looked up through the cascaded App. An AdminForm
 * follows, whose submit command calls AppHelper.RegisterAffiliateManually with only the user id.
 * There are no input fields, so the component passes itself as the form model.
 */
using calsalia.com.client;
using calsalia.com.client.Components.Common;
using calsalia.com.client.Pages.Admin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin
{
    public class RegisterAsAffiliateDialogView : BaseComponent
    {

        [Parameter]
        public RegisterAsAffiliateManuallyDialog Model { get; set; }


        [CascadingParameter]
        public App App { get; set; }

        [Inject]
        IStringLocalizer<AdminPage> Loc { get; set; }

        /// <summary>
        /// Reads Model on each access, so Model must be set before rendering.
        /// </summary>
        public int UserId => Model.UserId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card container column gap_4x");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "column gap_1x");

            builder.OpenElement(4, "h2");
            builder.AddContent(5, Loc["Register as affiliate"].Value);
            builder.CloseElement();

            builder.OpenElement(7, "lead");
            // Throws if GetUser returns null for this id.
            builder.AddContent(8, App.GetUser(UserId).Email);
            builder.CloseElement();

            // Closes the heading column, so the form sits directly in the card below it.
            builder.CloseElement();

            builder.OpenComponent<AdminForm>(10);
            builder.AddAttribute(11, "Model", this);
            builder.AddAttribute(12, "SubmitCommand",
                new Command<App>(app => AppHelper.RegisterAffiliateManually(app, UserId), null));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
