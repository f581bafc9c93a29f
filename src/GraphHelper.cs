namespace calsalia.com.client;

public static class GraphHelper
{
    /// <summary>
    /// The name shown for an enum value: its Name attribute, or the value's own name.
    /// </summary>
    public static string GetName(Enum value) => value.TryGetEnumAttribute(out NameAttribute name) ? name.Value : value.ToString();

    public static bool IsSkrill(PaymentSystem paymentSystem) => paymentSystem == PaymentSystem.Skrill;
}
