using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// The error of the whole form that the backend sent, if any.
/// </summary>
public class FormError : BaseComponent {
    [Parameter] public FormErrors FormErrors { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if(FormErrors?.Error != null) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "form__error " + Class);
            __builder.AddContent(2, FormErrors.Error);
            __builder.CloseElement();
        }
    }
}
