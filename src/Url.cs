using Microsoft.AspNetCore.Components;

namespace calsalia.com.client;

/// <summary>
/// An app address taken apart: its language, the path segments after the language, the query
/// parameters and the anchor. Segments and values are unescaped.
/// </summary>
public record Url(Language Language, ImmutableList<string> Paths, ImmutableDictionary<string, string> Parameters, string Anchor)
{
    public bool TryGetParameterValue(string name, out string value) => Parameters.TryGetValue(name, out value);

    public bool TryGetParameterValue(string name, out int value)
    {
        value = 0;
        return Parameters.TryGetValue(name, out var text) && int.TryParse(text, out value);
    }

    public UrlReader ToUrlReader() => new(Paths, 0);
}

/// <summary>
/// A cursor over the path segments; it starts on the first one.
/// </summary>
public class UrlReader
{
    public UrlReader(ImmutableList<string> paths, int position)
    {
        Paths = paths;
        Position = position;
    }

    public ImmutableList<string> Paths { get; }
    public int Position { get; private set; }

    public bool HasCurrent => Position < Paths.Count;
    public bool HasNext => Position + 1 < Paths.Count;
    public string Current => Paths[Position];

    public bool IsCurrent(string segment) => HasCurrent && Current.EqualCaseInsensitive(segment);

    public UrlReader MoveNext()
    {
        Position++;
        return this;
    }

    /// <summary>
    /// Moves to the segment after the first one equal to the given segment, or past the end.
    /// </summary>
    public UrlReader MoveAfter(string segment)
    {
        int index = Paths.FindIndex(path => path.EqualCaseInsensitive(segment));
        Position = index < 0 ? Paths.Count : index + 1;
        return this;
    }
}

public static class UrlHelper
{
    public static string GetPath(string url) => url.Split('#')[0].Split('?')[0].Trim('/');

    public static bool IsRootUri(string relativeUrl) => GetPath(relativeUrl) == "";

    public static bool UriEqualsIgnoringAnchor(string url, string other) =>
        string.Equals(url.Split('#')[0].TrimEnd('/'), other.Split('#')[0].TrimEnd('/'), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The anchor as it stands in the address, still escaped.
    /// </summary>
    public static bool TryGetUrlAnchorId(string url, out string id)
    {
        int index = url.IndexOf('#');
        id = index < 0 ? null : url[(index + 1)..];

        return !string.IsNullOrEmpty(id);
    }
}

public static class NavigationManagerHelper
{
    public static string GetRelativeUri(NavigationManager navigationManager) =>
        "/" + navigationManager.ToBaseRelativePath(navigationManager.Uri);
}

public class LocationNotFoundException : Exception
{
    public LocationNotFoundException(string location) : base($"No page is found at {location}")
    {
    }
}
