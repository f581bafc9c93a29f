/*
 * Draws the same styled select element as SelectBox, but its options are fixed to the
 * SubscriptionLimit members other than Free. The parent's SelectedSubscription resets _value on
 * every parameter pass, and each user pick is written through Value, which fires
 * OnSelectedItemChanged without awaiting it.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class SubscriptionLimitSelectBox : BaseComponent {
    private SubscriptionLimit _value;

    [Parameter] public SubscriptionLimit SelectedSubscription { get; set; }
    [Parameter] public EventCallback<SubscriptionLimit> OnSelectedItemChanged { get; set; }

    /// <summary>
    /// The list is rebuilt on each access. With Free = 1, Edge = 6 and Pro = 7, it yields Edge then
    /// Pro, in the order of their values.
    /// </summary>
    public IList<SubscriptionLimit> AvailableLimits
        => Enum.GetValues<SubscriptionLimit>().Except(SubscriptionLimit.Free).ToList();
    
    public SubscriptionLimit Value {
        get => _value;
        set {
            _value = value;
            OnSelectedItemChanged.InvokeAsync(value); 
        }
    }

    protected override void OnParametersSet() {
        _value = SelectedSubscription;
        base.OnParametersSet();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "select-box " + Class);
        __builder.OpenElement(2, "select");
        __builder.AddAttribute(3, "class", "form__select-input");
        __builder.AddAttribute(4, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(Value));
        // The binder parses the chosen option's text back into a SubscriptionLimit and assigns it
        // through the Value setter, which notifies the parent.
        __builder.AddAttribute(5, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => Value = __value, Value));
        __builder.SetUpdatesAttributeName("value");
        foreach (var item in AvailableLimits) {
            __builder.OpenElement(6, "option");
            __builder.AddAttribute(7, "value", item);
            // The option text is the member name from ToString, for example "Edge" or "Pro".
            __builder.AddContent(8, item);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\r\n    <div class=\"select-box__arrow\"></div>");
        __builder.CloseElement();
    }
}
