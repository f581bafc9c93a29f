using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// The error that the backend sent for one field of the form, if any.
/// </summary>
public class FormFieldError : BaseComponent {
    [Parameter] public string Field { get; set; }
    [Parameter] public FormErrors FormErrors { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        if(FormErrors != null && FormErrors.TryGetFieldError(Field, out var error)) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "form__field-error validation-message " + Class);
            __builder.AddContent(2, error);
            __builder.CloseElement();
        }
    }
}
