/*
 * Draws a styled select element over Items, holds the current pick in _value and reports each user
 * change through OnSelectedItemChanged. The parent's SelectedItem overwrites _value on every
 * parameter pass, so a local pick lasts only until the parent re-renders this component.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class SelectBox<T> : BaseComponent {
    private T _value;

    [Parameter] public IList<T>? Items { get; set; }
    [Parameter] public T? SelectedItem { get; set; }
    [Parameter] public EventCallback<T> OnSelectedItemChanged { get; set; }

    /// <summary>
    /// The user's choice arrives here through the onchange binder. Writing it starts the parent
    /// callback without awaiting it, so the setter returns before the parent has handled the
    /// change.
    /// </summary>
    public T? Value {
        get => _value;
        set {
            _value = value;
            OnSelectedItemChanged.InvokeAsync(value); 
        }
    }

    /// <summary>
    /// Runs before each render that follows new parameters. It makes SelectedItem the source of
    /// truth for the shown value.
    /// </summary>
    protected override void OnParametersSet() {
        _value = SelectedItem;
        base.OnParametersSet();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "select-box " + Class);
        __builder.OpenElement(2, "select");
        __builder.AddAttribute(3, "class", "form__select-input");
        __builder.AddAttribute(4, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(Value));
        // The binder converts the selected option's text back to T with BindConverter and then
        // assigns it through the Value setter.
        __builder.AddAttribute(5, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => Value = __value, Value));
        __builder.SetUpdatesAttributeName("value");
        // Items must be set before rendering. A null list throws here when the foreach starts.
        foreach (var item in Items) {
            __builder.OpenElement(6, "option");
            __builder.AddAttribute(7, "value", item);
            __builder.AddContent(8, item);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\r\n    <div class=\"select-box__arrow\"></div>");
        __builder.CloseElement();
    }
}
