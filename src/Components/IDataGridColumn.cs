/*
 * Exposes a column's Name and Path as read-only strings.
 */
namespace calsalia.com.client.Components;

public interface IDataGridColumn {
    string Name { get; }
    string Path { get; }
}
