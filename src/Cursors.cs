/*
 * Empty marker interfaces for cursors and sort orders, and a date cursor with shared minimum and
 * maximum instances.
 */
namespace calsalia.com.client;

public interface ICursor
{
}

public interface ISortOrder
{
}

public record DateTimeCursor(DateTime Date) : ICursor
{
    public static DateTimeCursor MinDateTime { get; } = new(DateTime.MinValue);
    public static DateTimeCursor MaxDateTime { get; } = new(DateTime.MaxValue);
}

public record DateTimeSortOrder(SortOrder Order) : ISortOrder;
