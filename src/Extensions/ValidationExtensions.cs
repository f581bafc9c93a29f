using System.ComponentModel.DataAnnotations;

namespace calsalia.com.client.Extensions
{
    public static class ValidationExtensions
    {
        /// <summary>
        /// True when the text holds no white space; an empty text counts as one word.
        /// </summary>
        public static bool IsSingleWord(this string value) => !value.Any(char.IsWhiteSpace);

        /// <summary>
        /// True for a number with an optional sign: "40", "-15", "2.5".
        /// </summary>
        public static bool IsNumber(this string value) =>
            decimal.TryParse(value, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint,
                System.Globalization.CultureInfo.InvariantCulture, out _);
    }
}

namespace calsalia.com.client
{
    using calsalia.com.client.Extensions;

    /// <summary>
    /// The value must be one word, with no white space in it. A missing value is left to Required.
    /// </summary>
    public class SingleWordAttribute : ValidationAttribute
    {
        public SingleWordAttribute() : base("The {0} field must be a single word.")
        {
        }

        public override bool IsValid(object value) => value is not string text || text.IsSingleWord();
    }

    /// <summary>
    /// The value must be a number, with an optional sign. A missing value is left to Required.
    /// </summary>
    public class NumberAttribute : ValidationAttribute
    {
        public NumberAttribute() : base("The {0} field must be a number.")
        {
        }

        public override bool IsValid(object value) => value is not string text || text.IsNumber();
    }
}
