/*
 * Declares attributes that attach either a literal string, a TagType value, or a bare marker to
 * the code they annotate.
 */
using System;

namespace calsalia.com.client.Press;

public class LiteralAttribute : Attribute
{
    public string Value { get; }

    public LiteralAttribute(string value)
    {
        Value = value;
    }
}

public class TagTypeAttribute : Attribute
{
    public TagType Value { get; }

    public TagTypeAttribute(TagType value)
    {
        Value = value;
    }
}

/// <summary>
/// This and the following attributes hold no data, so only whether they are present carries
/// meaning.
/// </summary>
public class StaticAttribute : Attribute
{
}

public class OpeningAttribute : Attribute
{
}

public class ClosingAttribute : Attribute
{
}

public class InlineAttribute : Attribute
{
}

public class FreeEndAttribute : Attribute
{
}

public class EncloseLineAttribute : Attribute
{
}

public class OptionsRequiredAttribute : Attribute
{
}
