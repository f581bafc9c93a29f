namespace calsalia.com.client.Press;

/// <summary>
/// A tag of a fixed type. It is a class, not a record, on purpose: Normalize keeps the closing
/// tags it has matched in a HashSet, which must tell apart two tags with the same type and literal.
/// </summary>
public class StaticTag : ITag
{
    public TagType Type { get; }
    public string Literal { get; }

    public StaticTag(TagType type, string literal)
    {
        Type = type;
        Literal = literal;
    }

    public override string ToString() => $"{Type} {Literal.Quoted()}";
}

/// <summary>
/// A run of text that is not a tag; GetTagType reads its type from the attribute.
/// </summary>
[TagType(TagType.PlainText)]
public class PlainTextTag : ITag
{
    public string Value { get; }
    public string Literal => Value;

    public PlainTextTag(string value)
    {
        Value = value;
    }

    public override string ToString() => $"{TagType.PlainText} {Value.Quoted()}";
}
