/*
 * Three column records that carry the same Name and Path values and differ only in their type.
 */
namespace calsalia.com.client.Components;

public record DataGridColumn(string Name, string Path) : IDataGridColumn;

public record DataGridAmountColumn(string Name, string Path) : IDataGridColumn;

public record DataGridBoolColumn(string Name, string Path) : IDataGridColumn;
