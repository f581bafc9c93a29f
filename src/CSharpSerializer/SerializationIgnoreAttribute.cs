namespace CSharpSerializer;

/// <summary>
/// Marks a property that the serializer leaves out.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class SerializationIgnoreAttribute : Attribute
{
}
