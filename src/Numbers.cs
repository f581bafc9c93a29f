namespace calsalia.com.client;

public static class Numbers
{
    public static decimal Rounded(this decimal value, int decimals) => Math.Round(value, decimals);

    public static int RoundedToInt(double value) => (int)Math.Round(value);
}

public static class Plurals
{
    /// <summary>
    /// The key of the word for the count: "days" for 1 gives "day", for other counts "days".
    /// </summary>
    public static string ConvertPlural(string pluralKey, int count) => count == 1 ? pluralKey.TrimEnd('s') : pluralKey;
}
