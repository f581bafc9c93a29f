using System.Collections.Immutable;

namespace GraphQL.Client;

/// <summary>
/// One entry of a selection set; its text is what goes into the query.
/// </summary>
public interface ISelectionItem
{
}

/// <summary>
/// A field: its header (name, arguments, or any raw text such as a fragment spread) and an
/// optional selection set.
/// </summary>
public class Field : ISelectionItem
{
    public Field(string header, SelectionSet selection = null)
    {
        Header = header;
        Selection = selection;
    }

    public string Header { get; }
    public SelectionSet Selection { get; }

    public override string ToString() => Selection is null ? Header : $"{Header} {Selection}";
}

public class SelectionSet : ISelectionItem
{
    public SelectionSet(ImmutableList<ISelectionItem> items)
    {
        Items = items;
    }

    public ImmutableList<ISelectionItem> Items { get; }

    public SelectionSet AddSelectionItems(params string[] items) =>
        new(Items.AddRange(items.Select(OperationHelper.ToField)));

    public override string ToString() => "{ " + string.Join(" ", Items) + " }";
}
