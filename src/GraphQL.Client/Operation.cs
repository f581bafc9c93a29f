/*
 * Holds the root fields of an operation and writes them, one per line inside braces, after a
 * keyword: none for a query, which GraphQL reads as the shorthand query form, and "mutation " for
 * a mutation. Merging two queries appends the other's fields after this one's.
 */
using System.Collections.Immutable;

namespace GraphQL.Client;

/// <summary>
/// A GraphQL operation: its root fields and its kind.
/// </summary>
public abstract class Operation
{
    protected Operation(ImmutableList<Field> fields)
    {
        Fields = fields;
    }

    public ImmutableList<Field> Fields { get; }

    public abstract string Keyword { get; }

    public string Text => $"{Keyword}{{ {string.Join("\n", Fields)} }}";

    public override string ToString() => Text;
}

public class QueryOperation : Operation
{
    public QueryOperation(ImmutableList<Field> fields) : base(fields)
    {
    }

    public override string Keyword => "";

    public QueryOperation Merge(QueryOperation other) => new(Fields.AddRange(other.Fields));
}

public class MutationOperation : Operation
{
    public MutationOperation(ImmutableList<Field> fields) : base(fields)
    {
    }

    public override string Keyword => "mutation ";
}
