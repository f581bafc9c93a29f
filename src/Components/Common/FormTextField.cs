using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// A titled text input of the enclosing form. It reads and writes the property that For points at,
/// and shows the field's validation message and the backend's error for it.
/// </summary>
public class FormTextField : BaseComponent {
    [Parameter] public string Title { get; set; }
    [Parameter] public Expression<Func<string>> For { get; set; }
    [Parameter] public FormErrors FormErrors { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        var (target, property) = FormFieldHelper.GetProperty(For);

        __builder.OpenElement(0, "label");
        __builder.AddAttribute(1, "class", "column gap_half " + Class);
        __builder.OpenElement(2, "span");
        __builder.AddAttribute(3, "class", "caption");
        __builder.AddContent(4, Title + ":");
        __builder.CloseElement();
        __builder.OpenComponent<InputText>(5);
        __builder.AddAttribute(6, "id", property.Name);
        __builder.AddAttribute(7, "Value", (string)property.GetValue(target));
        __builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => property.SetValue(target, value)));
        __builder.AddAttribute(9, "ValueExpression", For);
        __builder.CloseComponent();
        __builder.OpenComponent<ValidationMessage<string>>(10);
        __builder.AddAttribute(11, "For", For);
        __builder.CloseComponent();
        __builder.OpenComponent<FormFieldError>(12);
        __builder.AddAttribute(13, "Field", property.Name);
        __builder.AddAttribute(14, "FormErrors", FormErrors);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}

/// <summary>
/// A titled select of the enclosing form over the options in ChildContent, bound like
/// FormTextField. OnSelectedItemChanged runs after a new value is written, so the form that owns
/// the select can render what follows from it.
/// </summary>
public class FormSelectInput<T> : BaseComponent {
    [Parameter] public string Title { get; set; }
    [Parameter] public Expression<Func<T>> For { get; set; }
    [Parameter] public FormErrors FormErrors { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public EventCallback<T> OnSelectedItemChanged { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        var (target, property) = FormFieldHelper.GetProperty(For);

        __builder.OpenElement(0, "label");
        __builder.AddAttribute(1, "class", "column gap_half " + Class);
        __builder.OpenElement(2, "span");
        __builder.AddAttribute(3, "class", "caption");
        __builder.AddContent(4, Title + ":");
        __builder.CloseElement();
        __builder.OpenComponent<InputSelect<T>>(5);
        __builder.AddAttribute(6, "id", property.Name);
        __builder.AddAttribute(7, "class", "form__select-input");
        __builder.AddAttribute(8, "Value", (T)property.GetValue(target));
        __builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<T>(this, value => { property.SetValue(target, value); return OnSelectedItemChanged.InvokeAsync(value); }));
        __builder.AddAttribute(10, "ValueExpression", For);
        __builder.AddAttribute(11, "ChildContent", ChildContent);
        __builder.CloseComponent();
        __builder.OpenComponent<FormFieldError>(12);
        __builder.AddAttribute(13, "Field", property.Name);
        __builder.AddAttribute(14, "FormErrors", FormErrors);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}

public static class FormFieldHelper {
    /// <summary>
    /// The object and the property that an expression such as () => Input.WebsiteUrl points at.
    /// </summary>
    public static (object target, PropertyInfo property) GetProperty<T>(Expression<Func<T>> expression) {
        var member = (MemberExpression)expression.Body;
        return (Expression.Lambda(member.Expression).Compile().DynamicInvoke(), (PropertyInfo)member.Member);
    }
}
