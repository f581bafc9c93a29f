/*
 * Lists six link styles, from plain text to button-looking variants.
 */
namespace calsalia.com.client.Components.Common;

public enum LinkStyle {
    Default,
    PrimaryButton,
    SecondaryButton,
    Primary,
    PlainText,
    None
}
