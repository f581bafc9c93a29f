/*
 * Pairs page titles with locators for breadcrumb navigation. Breadcrumbs keeps the current title
 * apart from the ordered trail of (title, locator) pairs.
 */
global using System.Collections.Immutable;

namespace calsalia.com.client;

public class Breadcrumb
{
    public string Title { get; }
    public ILocator Locator { get; }

    public Breadcrumb(string title, ILocator locator)
    {
        Title = title;
        Locator = locator;
    }
}
public class Breadcrumbs
{
    public string Title { get; }
    public ImmutableList<(string, ILocator)> Path { get; }

    public Breadcrumbs(string title, ImmutableList<(string, ILocator)> path)
    {
        Title = title;
        Path = path;
    }
}
