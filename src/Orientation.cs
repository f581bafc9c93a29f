/*
 * Horizontal or vertical layout; Tabs uses the member name as a CSS class.
 */
namespace calsalia.com.client;

public enum Orientation { Horizontal, Vertical }
