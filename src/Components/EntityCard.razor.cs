/*
 * Builds a card describing any object by reflection, with a heading from the runtime type name and
 * one key-value row per public property. Keys come from a naming attribute when the property has
 * one; otherwise the property name is split into words. Values are formatted by type: decimals are
 * styled by amount and booleans are shown as a localized yes or no.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Reflection;

namespace calsalia.com.client.Components
{
    public class EntityCard : BaseComponent
    {
        [Parameter]
        public object Model { get; set; }

        [Inject]
        private IStringLocalizer<CommonResources> Loc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "card " + Class + " column container gap_4x");
            __builder.OpenElement(2, "h3");
            __builder.AddContent(3, Strings.PascalCaseToWords(Model.GetType().Name));
            __builder.CloseElement();
            __builder.OpenComponent<KeyValueList>(5);
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)(listBuilder =>
            {
                // Rows follow the order GetProperties returns, which the runtime does not
                // guarantee to match declaration order. Every row reuses sequence numbers 7–15 and
                // no key is set, so rows are matched by position between renders.
                foreach (PropertyInfo propertyInfo in Model.GetType().GetProperties())
                {
                    // value is declared inside the loop, so each row's fragment captures its own
                    // value and not the last one read.
                    var value = propertyInfo.GetValue(Model);
                    string propertyName;
                    var isNameFromAttribute = Reflection.TryGetPropertyNameByAttribute(
                        propertyInfo, out propertyName);
                    listBuilder.OpenComponent<KeyValueListItem>(7);
                    listBuilder.AddAttribute(8, "Key", isNameFromAttribute ? propertyName : Strings.PascalCaseToWords(propertyInfo.Name));
                    listBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        // Decimals get a class that CssHelper derives from the number, while the
                        // number itself is rendered unformatted.
                        if (value is decimal number)
                        {
                            itemBuilder.OpenElement(10, "span");
                            itemBuilder.AddAttribute(11, "class", CssHelper.GetAmountClass(number));
                            itemBuilder.AddContent(12, value);
                            itemBuilder.CloseElement();
                        }
                        else if (value is bool boolean)
                        {
                            itemBuilder.OpenElement(13, "span");
                            itemBuilder.AddContent(14, (string)(boolean ? Loc["yes"] : Loc["no"]));
                            itemBuilder.CloseElement();
                        }
                        else
                        {
                            itemBuilder.AddContent(15, value);
                        }
                    }));
                    listBuilder.CloseComponent();
                }
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
