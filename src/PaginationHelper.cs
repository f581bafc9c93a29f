/*
 * Helpers for paging through a remote collection. Spans returned by a query, holding items plus a
 * total size, are stored as numbered pages, and items can be reduced to their ids. Page indices
 * and page counts are computed here. Date sort orders map to their start and end cursors, and
 * GraphQL selections request both the items and the collectionSize field.
 */
using System;
using System.Collections.Generic;
using GraphQL.Client;
using System.Collections.Immutable;

namespace calsalia.com.client
{
    public static class PaginationHelper
    {
        public static PagedCollection<T> AddCollectionSpan<T>(this PagedCollection<T> collection, CollectionSpan<T> span, int pageIndex)
        {
            // A span whose total size differs from the cached one discards every stored page and
            // keeps only the new one, since old page boundaries may no longer match; otherwise the
            // page at pageIndex is added or replaced.
            ImmutableDictionary<int, ImmutableList<T>> pages = (collection.CollectionSize != span.CollectionSize) ? ImmutableDictionary.Create<int, ImmutableList<T>>().Add(pageIndex, span.Items) : collection.Pages.SetItem(pageIndex, span.Items);
            return new PagedCollection<T>(pages, span.CollectionSize);
        }

        public static ICursor GetHeadCursor(this ISortOrder sortOrder)
        {
            // Any sort order other than a date one, or an order value other than Ascending or
            // Descending, falls through to the exception below, named by the sort order's runtime
            // type.
            if (sortOrder is DateTimeSortOrder dateTimeSortOrder)
            {
                if (dateTimeSortOrder.Order == SortOrder.Ascending)
                {
                    return DateTimeCursor.MinDateTime;
                }

                if (dateTimeSortOrder.Order == SortOrder.Descending)
                {
                    return DateTimeCursor.MaxDateTime;
                }
            }

            throw new NotImplementedException(sortOrder.GetType().Name);
        }

        public static ICursor GetTailCursor(this ISortOrder sortOrder)
        {
            // The mirror of GetHeadCursor: ascending ends at the latest date and descending at the
            // earliest.
            if (sortOrder is DateTimeSortOrder dateTimeSortOrder)
            {
                if (dateTimeSortOrder.Order == SortOrder.Ascending)
                {
                    return DateTimeCursor.MaxDateTime;
                }

                if (dateTimeSortOrder.Order == SortOrder.Descending)
                {
                    return DateTimeCursor.MinDateTime;
                }
            }

            throw new NotImplementedException(sortOrder.GetType().Name);
        }

        public static DateTimeCursor ToDateTimeCursor(this DateTime date)
        {
            return new DateTimeCursor(date);
        }

        /// <summary>
        /// The receiver is the page size, so 25.GetItemPageIndex(60) gives page 2 by integer
        /// division.
        /// </summary>
        public static int GetItemPageIndex(this int pageSize, int itemIndex)
        {
            return itemIndex / pageSize;
        }

        /// <summary>
        /// Rounds up, so 51 items at 25 per page give 51 / 25 = 2 with remainder 1, hence 3 pages.
        /// A pageSize of zero throws DivideByZeroException.
        /// </summary>
        public static int GetPageCount(this int collectionSize, int pageSize)
        {
            int result = collectionSize / pageSize;
            if (collectionSize % pageSize != 0)
            {
                result = collectionSize / pageSize + 1;
            }

            return result;
        }

        public static ImmutableDictionary<int, PagedCollection<int>> SetOrAddSpanById<T>(this ImmutableDictionary<int, PagedCollection<int>> collection, int key, CollectionSpan<T> span, int pageIndex) where T : IHasId
        {
            // A key not yet present starts from PagedCollection<int>.Empty(25). The span's items
            // are then reduced to ids and merged through AddCollectionSpan, so a changed
            // collection size still clears the older pages.
            if (!collection.TryGetValue(key, out var value))
            {
                value = PagedCollection<int>.Empty(25);
            }

            return collection.SetItem(key, value.AddCollectionSpan(span.ConvertItems((T item) => item.Id), pageIndex));
        }

        public static PagedCollection<int> ConvertToIds<T>(this PagedCollection<T> collection) where T : IHasId
        {
            return collection.ConvertItems((T item) => item.Id);
        }

        public static CollectionSpan<int> ConvertToIds<T>(this CollectionSpan<T> collection) where T : IHasId
        {
            return collection.ConvertItems((T item) => item.Id);
        }

        public static CollectionSpan<TOut> ConvertItems<TIn, TOut>(this CollectionSpan<TIn> collection, Func<TIn, TOut> convert)
        {
            return new CollectionSpan<TOut>(collection.Items.MapToImmutableList(convert), collection.CollectionSize);
        }

        public static PagedCollection<TOut> ConvertItems<TIn, TOut>(this PagedCollection<TIn> collection, Func<TIn, TOut> convert)
        {
            // Page keys and the total size are kept, and only the items on each page are
            // converted.
            return new PagedCollection<TOut>(collection.Pages.ToImmutableDictionary((KeyValuePair<int, ImmutableList<TIn>> item) => item.Key, (KeyValuePair<int, ImmutableList<TIn>> item) => item.Value.MapToImmutableList(convert)), collection.CollectionSize);
        }

        public static SelectionSet ToCollectionSpanSelection(this string itemSelectionSet)
        {
            // Wraps the item fields in an items block, so "id name" becomes "items { id name }",
            // next to a collectionSize field.
            return new SelectionSet(ImmutableList.Create<ISelectionItem>(OperationHelper.ToField("items { " + itemSelectionSet + " }"), OperationHelper.ToField("collectionSize")));
        }

        public static SelectionSet ToCollectionSpanSelection(this SelectionSet itemSelectionSet) =>
            new(ImmutableList.Create<ISelectionItem>(OperationHelper.WithSelection("items", itemSelectionSet), OperationHelper.ToField("collectionSize")));
    }
}
