using System.Collections.Immutable;

namespace GraphQL.Client;

/// <summary>
/// A value that is either loaded (and may then be null) or not loaded yet.
/// </summary>
public class Resolvable<T>
{
    private Resolvable(bool isResolved, T value)
    {
        IsResolved = isResolved;
        Value = value;
    }

    public static Resolvable<T> Unresolved { get; } = new(false, default);

    public static Resolvable<T> Resolved(T value) => new(true, value);

    public bool IsResolved { get; }
    public T Value { get; }
}

public static class ResolvableHelper
{
    public static Resolvable<T> ToResolvable<T>(this T value) => Resolvable<T>.Resolved(value);
}

/// <summary>
/// One page of a collection and the size of the whole collection.
/// </summary>
public class CollectionSpan<T>
{
    public CollectionSpan(ImmutableList<T> items, int collectionSize)
    {
        Items = items;
        CollectionSize = collectionSize;
    }

    public ImmutableList<T> Items { get; }
    public int CollectionSize { get; }
}
