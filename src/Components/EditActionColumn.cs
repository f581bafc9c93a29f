/*
 * Defines a column with the fixed name "Actions" and an empty path.
 */
namespace calsalia.com.client.Components;

public record EditActionColumn : IDataGridColumn
{
    public string Name => "Actions";

    public string Path => string.Empty;
}
