/*
 * Shows ChildContent inside a div with the tablet-or-mobile class plus Class when
 * AppHelper.IsTabletOrMobile accepts App.Screen. While the screen is unknown, it renders for every
 * width.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class MobileOrTablet : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [CascadingParameter] public App App { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if(
            App.Screen is null ||
            AppHelper.IsTabletOrMobile(App.Screen.Value)
            ) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "tablet-or-mobile " + Class);
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement(); 
        }
    }
}
