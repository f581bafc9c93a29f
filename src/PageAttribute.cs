using System.Reflection;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client;

/// <summary>
/// Names the page type of a page component or of a locator.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PageAttribute : Attribute
{
    public PageAttribute(PageType pageType) => PageType = pageType;

    public PageType PageType { get; }
}

public static class PageHelper
{
    private static readonly ImmutableDictionary<PageType, Type> PageComponentTypes =
        typeof(PageHelper).Assembly.GetTypes()
                          .Where(type => typeof(IComponent).IsAssignableFrom(type) && type.GetCustomAttribute<PageAttribute>() is not null)
                          .ToImmutableDictionary(type => type.GetCustomAttribute<PageAttribute>().PageType);

    /// <summary>
    /// The component that shows the page, or null for a page that has none.
    /// </summary>
    public static Type GetPageComponentType(PageType pageType) => PageComponentTypes.GetValueOrDefault(pageType);
}
