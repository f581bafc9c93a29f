/*
 * Renders a table with a header row of column names, then one row per item and one cell per
 * column. Each cell value comes from GetColumnValue and is formatted by its runtime type, while
 * EditContent fills the edit column.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components;

/// <summary>
/// A table of the items, one column for each IDataGridColumn; the edit column shows EditContent
/// for its row.
/// </summary>
public class AutoDataGrid<T> : BaseComponent
{
    [Parameter] public IEnumerable<T> Items { get; set; }
    [Parameter] public List<IDataGridColumn> Columns { get; set; }
    [Parameter] public RenderFragment<T> EditContent { get; set; }

    [Inject] private IStringLocalizer<CommonResources> Loc { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "table");
        __builder.AddAttribute(1, "class", "data-grid " + Class);
        __builder.OpenElement(2, "thead");
        __builder.OpenElement(3, "tr");
        foreach (var column in Columns)
        {
            __builder.OpenElement(4, "th");
            // Header cells show column.Name as given, without localization.
            __builder.AddContent(5, column.Name);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.OpenElement(6, "tbody");
        foreach (var item in Items)
        {
            __builder.OpenElement(7, "tr");
            foreach (var column in Columns)
            {
                __builder.OpenElement(8, "td");
                // Cases are tried in order: the edit column first, then bool as localized yes or
                // no, then CurrencyAmount, then decimal, then any other value.
                switch (item.GetColumnValue(column))
                {
                    // The row goes to EditContent only in an EditActionColumn. A T value in
                    // another column falls through to the later cases.
                    case T row when column is EditActionColumn:
                        __builder.AddContent(9, EditContent(row));
                        break;
                    case bool boolean:
                        __builder.AddContent(10, (string)(boolean ? Loc["yes"] : Loc["no"]));
                        break;
                    case CurrencyAmount amount:
                        __builder.OpenElement(11, "span");
                        __builder.AddAttribute(12, "class", CssHelper.GetAmountClass(amount.Amount));
                        // Symbol and amount are joined with no space between them.
                        __builder.AddContent(13, amount.Currency.GetSymbol() + amount.Amount);
                        __builder.CloseElement();
                        break;
                    case decimal number:
                        __builder.OpenElement(14, "span");
                        __builder.AddAttribute(15, "class", CssHelper.GetAmountClass(number));
                        __builder.AddContent(16, number);
                        __builder.CloseElement();
                        break;
                    // Any other value, including null, is added as content as it is.
                    case var value:
                        __builder.AddContent(17, value);
                        break;
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
