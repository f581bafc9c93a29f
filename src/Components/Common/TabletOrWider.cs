/*
 * Shows ChildContent inside a div with the tablet-or-wider class plus Class when
 * AppHelper.IsTabletOrWider accepts App.Screen. Until the screen is known, it renders regardless
 * of width.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class TabletOrWider : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [CascadingParameter] public App App { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if(
            App.Screen is null ||
            AppHelper.IsTabletOrWider(App.Screen.Value)
            ) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "tablet-or-wider " + Class);
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement(); 
        }
    }
}
