/*
 * Renders an admin dialog that collects a maximum credit value for one user and submits it. The
 * component is its own form model: an EditForm wraps a card holding a localized heading, the
 * user's email looked up through the cascaded App, a text field bound to MaxCredit, and an
 * AdminForm. The AdminForm's submit command passes the user id and the current MaxCredit to
 * AppHelper.OpenCalsaLiaBalance. Model must be set before the first render, because UserId reads
 * it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using calsalia.com.client;
using calsalia.com.client.Components.Common;
using calsalia.com.client.Pages.Admin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages.Admin
{
    public class OpenCalsaLiaBalanceDialogView : BaseComponent
    {

        [Parameter]
        public OpenCalsaLiaBalanceDialog Model { get; set; }


        [CascadingParameter]
        public App App { get; set; }

        [Inject]
        IStringLocalizer<AdminPage> Loc { get; set; }


        /// <summary>
        /// Kept as a string so the attributes can check the raw input. Required rejects null, empty
        /// or whitespace text, and StringLength allows 1 to 20 characters.
        /// </summary>
        [Required]
        [SingleWord]
        [Number]
        [StringLength(20, MinimumLength = 1)]
        public string MaxCredit { get; set; }
        /// <summary>
        /// Reads Model on every access, so a null Model throws while rendering.
        /// </summary>
        public int UserId => Model.UserId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // EditForm calls this fragment with its EditContext, which goes unused here. The
            // sequence numbers are fixed literals so the renderer can match frames between
            // renders.
            RenderFragment<EditContext> formContent = editContext => content =>
            {
                content.OpenElement(4, "div");
                content.AddAttribute(5, "class", "card container column gap_4x");

                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "column gap_1x");

                content.OpenElement(8, "h2");
                content.AddContent(9, Loc["Open CalsaLia Balance"].Value);
                content.CloseElement();

                content.OpenElement(11, "lead");
                content.AddContent(12, App.GetUser(UserId).Email);
                content.CloseElement();

                content.OpenComponent<FormTextField>(14);
                content.AddAttribute(15, "Title", Loc["Max Balance"].Value);
                // Passes an expression that names MaxCredit, not its current value.
                content.AddAttribute(16, "For", (Expression<Func<string>>)(() => MaxCredit));
                content.AddAttribute(17, "FormErrors", FormErrors.Default);
                content.CloseComponent();

                content.CloseElement();

                content.OpenComponent<AdminForm>(19);
                content.AddAttribute(20, "Model", this);
                // The lambda captures this, so MaxCredit is read when the command runs, after the
                // user has typed, not when the dialog renders.
                content.AddAttribute(21, "SubmitCommand",
                    new Command<App>(app => AppHelper.OpenCalsaLiaBalance(app, UserId, MaxCredit), null));
                content.CloseComponent();

                content.CloseElement();
            };

            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "class", "column gap_2x");
            // The EditForm builds its EditContext over this instance, so MaxCredit is the field
            // the form tracks.
            builder.AddAttribute(2, "Model", this);
            builder.AddAttribute(3, "ChildContent", formContent);
            builder.CloseComponent();
        }
    }
}
