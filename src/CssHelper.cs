namespace calsalia.com.client;

public static class CssHelper
{
    /// <summary>
    /// The value when the condition holds, else nothing.
    /// </summary>
    public static string If(bool condition, string value) => condition ? value : "";

    public static string GetAmountClass(decimal amount) => amount switch
    {
        > 0 => "amount amount_positive",
        < 0 => "amount amount_negative",
        _ => "amount"
    };
}
