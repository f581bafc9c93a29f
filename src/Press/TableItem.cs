using System.Collections.Generic;

namespace calsalia.com.client.Press
{
    public record TableItem: IMarkupItem
    {
        public int Columns { get; init; }
        public int Rows { get; init; }
        public List<Markup> Cells { get; init; }

        public TableItem(int Columns, int Rows, List<Markup> Cells)
        {
            this.Columns = Columns;
            this.Rows = Rows;
            this.Cells = Cells;
        }

        public void Deconstruct(out int Columns, out int Rows, out List<Markup> Cells)
        {
            Columns = this.Columns;
            Rows = this.Rows;
            Cells = this.Cells;
        }
    }
}
