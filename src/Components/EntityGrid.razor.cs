/*
 * Wraps AutoDataGrid for a list of models, passing through the items, the class and the edit
 * fragment, and supplying the column list. The columns are the caller's Columns or, when that is
 * null, the ones EntityGridHelper derives from T. An edit action column is appended whenever an
 * edit fragment is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace calsalia.com.client.Components
{
    public class EntityGrid<T> : BaseComponent
    {
        [Parameter]
        public IEnumerable<T> Models { get; set; }
        [Parameter]
        public RenderFragment<T> Column { get; set; }

        [Parameter]
        public IEnumerable<IDataGridColumn> Columns { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<AutoDataGrid<T>>(0);
            __builder.AddAttribute(1, "Items", Models);
            __builder.AddAttribute(2, "Class", Class);
            // ToList runs the lazy GetColumns iterator once per render, so the grid gets a fixed
            // list with a fresh EditActionColumn each time.
            __builder.AddAttribute(3, "Columns", GetColumns().ToList());
            __builder.AddAttribute(4, "EditContent", Column);
            __builder.CloseComponent();
        }

        private IEnumerable<IDataGridColumn> GetColumns()
        {
            // A non-null Columns replaces the derived columns entirely, even when it is empty.
            if (Columns is not null)
            {
                foreach (var column in Columns)
                {
                    yield return column;
                }
            }
            else
            {
                foreach (var column in EntityGridHelper.GetEntityGridColumns(typeof(T)))
                {
                    yield return column;
                }
            }

            // The edit column appears only when Column is given, so a grid with no edit content
            // has no action column.
            if (Column is not null)
            {
                yield return new EditActionColumn();
            }
        }
    }
}
