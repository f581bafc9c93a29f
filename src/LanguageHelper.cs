/*
 * Holds the current language in one static field shared by every caller, English until SetLanguage
 * changes it, and maps languages to and from the value of their Abbreviation attribute.
 */
namespace calsalia.com.client;

public static class LanguageHelper
{
    private static Language _currentLanguage = Language.English;

    /// <summary>
    /// The language the running page was loaded in.
    /// </summary>
    public static Language GetCurrentLanguage() => _currentLanguage;

    public static void SetLanguage(Language language) => _currentLanguage = language;

    public static string GetLanguageAbbreviation(this Language language) => language.GetEnumAttribute<AbbreviationAttribute>().Value;

    public static bool TryParseLanguage(string abbreviation, out Language language) =>
        Enum.GetValues<Language>().TryGet(value => value.GetLanguageAbbreviation().EqualCaseInsensitive(abbreviation), out language);
}
