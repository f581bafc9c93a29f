namespace calsalia.com.client;

/// <summary>
/// The loaded pages of a collection, by page index, and the size of the whole collection.
/// </summary>
public class PagedCollection<T>
{
    public PagedCollection(ImmutableDictionary<int, ImmutableList<T>> pages, int collectionSize)
    {
        Pages = pages;
        CollectionSize = collectionSize;
    }

    public ImmutableDictionary<int, ImmutableList<T>> Pages { get; }
    public int CollectionSize { get; }
    public int PageCount => CollectionSize.GetPageCount(App.PageSize);

    public ImmutableList<T> this[int pageIndex] => Pages[pageIndex];

    public bool IsPageResolved(int pageIndex) => Pages.ContainsKey(pageIndex);

    public ImmutableList<T> GetPageItems(int pageIndex) => this[pageIndex];

    public static PagedCollection<T> Empty(int collectionSize) => new(ImmutableDictionary<int, ImmutableList<T>>.Empty, collectionSize);
}
