/*
 * Draws a submit-type Button with form__submit-button plus Class. Its ChildContent is wrapped in a
 * dark-themed Loader, and both the button's disabled state and the loader follow App.IsRequesting.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class SubmitButton : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [CascadingParameter] public App App { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenComponent<Button>(0);
        __builder.AddAttribute(1, "Class", "form__submit-button " + Class);
        __builder.AddAttribute(2, "type", "submit");
        // While a request is running, the button is disabled, so a second submit can't start
        // before the first finishes. IsLoading is bound to the same flag, so the loader shows at
        // those same times.
        __builder.AddAttribute(3, "disabled", App.IsRequesting);
        __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Loader>(5);
            __builder2.AddAttribute(6, "IsLoading", App.IsRequesting);
            __builder2.AddAttribute(7, "LoaderClass", "loader_theme_dark");
            __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(9, ChildContent);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
