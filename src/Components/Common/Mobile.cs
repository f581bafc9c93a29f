/*
 * Shows ChildContent inside a div with the mobile-only class plus Class when AppHelper.IsMobile
 * accepts App.Screen. While the screen is still null, it renders anyway.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class Mobile : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [CascadingParameter] public App App { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        // Screen is nullable, and its Value is read only after the null check has failed.
        if(
            App.Screen is null ||
            AppHelper.IsMobile(App.Screen.Value)
            ) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "mobile-only " + Class);
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement();
        }
    }
}
