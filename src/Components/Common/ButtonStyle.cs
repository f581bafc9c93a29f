/*
 * Lists five button styles, including None and two link-like ones.
 */
namespace calsalia.com.client.Components.Common;

public enum ButtonStyle {
    Primary,
    Secondary,
    None,
    PrimaryLink,
    Link
}
