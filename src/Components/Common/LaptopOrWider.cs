using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// Renders content on laptop or wider screens, and also while the screen size is still null.
/// </summary>
public class LaptopOrWider : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [CascadingParameter] public App App { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if(
            App.Screen is null ||
            AppHelper.IsLaptopOrWider(App.Screen.Value)
            ) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "laptop-or-wider " + Class);
            __builder.AddContent(2, ChildContent);
            __builder.CloseElement();
        }
    }
}
