/*
 * Renders a static About Us page by hand through RenderTreeBuilder: a localized notice, a Contacts
 * heading, a plain email line and a LiveChatButton labelled with localized text. The page takes no
 * parameters and keeps no state, so each render produces the same tree apart from the localized
 * strings.
 */
using calsalia.com.client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace calsalia.com.client.Pages
{
    [Page(PageType.AboutUs)]
    public class AboutUsPage : BaseComponent
    {
        [Inject]
        IJSRuntime Runtime { get; set; }

        [Inject]
        private IStringLocalizer<CommonResources> Loc { get; set; }
        private async void OnChatClick()
        {
            await Runtime.InvokeVoidAsync("calsalia.openIntercom");
        }

        /// <summary>
        /// The literal sequence numbers are what Blazor's diff uses to match frames between
        /// renders, so they stay fixed and rise in source order. Reusing one within the same
        /// builder scope would make the diff pair the wrong frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "about-us-page column gap_2x");
            builder.AddAttribute(2, "style", "background: white; min-height: 100vh;");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "focus-column feature-block column left-aligned gap_4x");
            builder.OpenElement(5, "span");
            builder.AddContent(6, Loc["This page is under development..."]);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\r\n            ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "column gap_1x ");
            builder.OpenElement(10, "h2");
            builder.AddContent(11, Loc["Contacts"]);
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "column gap_1x");
            // Raw markup is inserted as-is, so this email line is neither localized nor encoded.
            builder.AddMarkupContent(15, "<span>Email: <b>support@calsalia.example</b></span>\r\n                ");
            builder.OpenComponent<LiveChatButton>(16);
            // The child fragment numbers its content inside its own builder scope; the numbers only
            // need to be unique within each fragment.
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, Loc["Open Live Chat"])));
            // Closes the LiveChatButton, then the four elements opened above, innermost first. The
            // number of closes must match the number of opens, or the tree is malformed.
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
