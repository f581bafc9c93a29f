/*
 * Four languages with fixed numbers, each tagged with its native display name and a language code.
 */
namespace calsalia.com.client;

public enum Language {
    [Name("English")]
    [Abbreviation("en")]
    English = 0,
    [Name("Українська")]
    [Abbreviation("uk")]
    Ukrainian = 1,
    [Name("Русский")]
    [Abbreviation("ru")]
    Russian = 2,
    [Name("中文")]
    [Abbreviation("zh-cn")]
    Chinese = 3
}
