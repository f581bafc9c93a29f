/*
 * Turns a checkmark style into lowercase text prefixed with checkmark_style_.
 */
namespace calsalia.com.client.Components;

public static class CheckmarkStyleHelper
{
	public static string GetStyle(this CheckmarkStyle style) => $"checkmark_style_{style}".ToLower();
}
