/*
 * Copies text to the clipboard by calling the JavaScript function calsalia.copyToClipboard.
 */
using Microsoft.JSInterop;

namespace calsalia.com.client;

public static class JSRuntimeHelper
{
    public static async Task CopyToClipboard(string text, IJSRuntime runtime) =>
        await runtime.InvokeVoidAsync("calsalia.copyToClipboard", text);
}
