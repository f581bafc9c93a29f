/*
 * Reads and writes the app's LocalStorage as JSON in the browser's localStorage under Key, through
 * synchronous JS calls.
 */
using System.Text.Json;
using Microsoft.JSInterop;

namespace calsalia.com.client;

/// <summary>
/// Keeps the LocalStorage as JSON under one key of the browser's localStorage.
/// </summary>
public class BrowserLocalStorageService : ILocalStorageService
{
    public const string Key = "calsalia";

    private readonly IJSInProcessRuntime _runtime;

    public BrowserLocalStorageService(IJSRuntime runtime)
    {
        // The cast throws InvalidCastException unless the runtime runs in process.
        _runtime = (IJSInProcessRuntime)runtime;
    }

    public LocalStorage GetLocalStorage()
    {
        var json = _runtime.Invoke<string>("localStorage.getItem", Key);

        // When the key is absent, getItem yields null and LocalStorage.Default is used.
        return json is null ? LocalStorage.Default : JsonSerializer.Deserialize<LocalStorage>(json);
    }

    public void SetLocalStorage(LocalStorage localStorage) =>
        _runtime.InvokeVoid("localStorage.setItem", Key, JsonSerializer.Serialize(localStorage));
}
