using System.ComponentModel.DataAnnotations;

namespace calsalia.com.client.Extensions
{
    public static class ValidationExtensions
    {
        /// <summary>
        /// True when the text holds no white space; an empty text counts as one word.
        /// </summary>
        public static bool IsSingleWord(this string value) => !value.Any(char.IsWhiteSpace);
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
}
