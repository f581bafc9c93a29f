/*
 * Extension helpers for sequences, lists and immutable dictionaries. The immutable ones return a
 * new collection and leave the input unchanged. AddIfNotContains on List<T> changes the list in
 * place.
 */
using System.Collections.Immutable;

namespace calsalia.com.client;

public static class Collections
{
    /// <summary>
    /// Stops at the first match. With no match, result is default(T), such as null or 0.
    /// </summary>
    public static bool TryGet<T>(this IEnumerable<T> items, Func<T, bool> predicate, out T result)
    {
        foreach (T item in items)
        {
            if (predicate(item))
            {
                result = item;
                return true;
            }
        }

        result = default;
        return false;
    }

    /// <summary>
    /// True for any non-empty sequence, even when its first item is null or default.
    /// </summary>
    public static bool TryGetFirst<T>(this IEnumerable<T> items, out T result) => items.TryGet(_ => true, out result);

    /// <summary>
    /// Concatenates the strings of the items with no separator.
    /// </summary>
    public static string AggregateToString<T>(this IEnumerable<T> items, Func<T, string> toString) =>
        string.Concat(items.Select(toString));

    public static IEnumerable<(int index, T item)> WithIndex<T>(this IEnumerable<T> items) =>
        items.Select((item, index) => (index, item));

    public static IEnumerable<T> ToSingleIEnumerable<T>(this T item)
    {
        yield return item;
    }

    public static List<T> ToSingleList<T>(T item) => new() { item };

    /// <summary>
    /// Throws on an empty list, because RemoveAt(-1) is out of range.
    /// </summary>
    public static ImmutableList<T> RemoveLast<T>(this ImmutableList<T> list) => list.RemoveAt(list.Count - 1);

    public static ImmutableList<TOut> MapToImmutableList<T, TOut>(this IEnumerable<T> items, Func<T, TOut> map) =>
        items.Select(map).ToImmutableList();

    /// <summary>
    /// Uses List.Contains, so the item's default equality decides. The result tells whether the
    /// item was added.
    /// </summary>
    public static bool AddIfNotContains<T>(this List<T> list, T item)
    {
        if (list.Contains(item))
            return false;

        list.Add(item);
        return true;
    }

    public static IEnumerable<T> NotNull<T>(this IEnumerable<T> items) where T : class => items.Where(item => item is not null);

    public static IEnumerable<T> Except<T>(this IEnumerable<T> items, T item) => items.Where(other => !Equals(other, item));

    public static ImmutableDictionary<TKey, TValue> AddIfNotContains<TKey, TValue>(this ImmutableDictionary<TKey, TValue> dictionary, TKey key, TValue value) =>
        dictionary.ContainsKey(key) ? dictionary : dictionary.Add(key, value);

    /// <summary>
    /// Example: a missing key 5 gets the new list [value]; a key whose list is [a] gets [a, value].
    /// </summary>
    public static ImmutableDictionary<TKey, ImmutableList<TValue>> AddOrAddToList<TKey, TValue>(this ImmutableDictionary<TKey, ImmutableList<TValue>> dictionary, TKey key, TValue value) =>
        dictionary.SetItem(key, dictionary.GetValueOrDefault(key, ImmutableList<TValue>.Empty).Add(value));

    /// <summary>
    /// Replaces every item that matches.
    /// </summary>
    public static ImmutableList<T> Replace<T>(this ImmutableList<T> list, Func<T, bool> predicate, T item) =>
        list.Select(other => predicate(other) ? item : other).ToImmutableList();

    /// <summary>
    /// Appends when nothing matches. Otherwise every match becomes item, so two matches leave two
    /// copies.
    /// </summary>
    public static ImmutableList<T> ReplaceOrAdd<T>(this ImmutableList<T> list, Func<T, bool> predicate, T item) =>
        list.Any(predicate) ? list.Replace(predicate, item) : list.Add(item);

    /// <summary>
    /// Keyed by item.Id, so an entry with the same Id is overwritten.
    /// </summary>
    public static ImmutableDictionary<int, T> SetItemById<T>(this ImmutableDictionary<int, T> dictionary, T item) where T : IHasId =>
        dictionary.SetItem(item.Id, item);

    /// <summary>
    /// Items already stored are replaced by the new ones.
    /// </summary>
    public static ImmutableDictionary<int, T> AddRangeById<T>(this ImmutableDictionary<int, T> dictionary, IEnumerable<T> items) where T : IHasId =>
        dictionary.SetItems(items.Select(item => new KeyValuePair<int, T>(item.Id, item)));
}
