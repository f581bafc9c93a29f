/*
 * Lists icons; the arrow members, Hamburder and More carry HTML character text.
 */
namespace calsalia.com.client;

public enum Icons {
    Windows,
    MacOS,
    Search,
    Language,
    [Html("↓")]
    ArrowDown,
    [Html("↑")]
    ArrowUp,
    [Html("→")]
    ArrowRight,
    [Html("☰")]
    Hamburder,
    [Html("⋮")]
    More
}
