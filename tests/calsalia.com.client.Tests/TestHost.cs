using Blazored.Toast;
using Bunit;
using calsalia.com.client.Components;
using GraphQL.Client;
using Microsoft.Extensions.DependencyInjection;

namespace calsalia.com.client.Tests;

/// <summary>
/// Keeps the LocalStorage in memory, as the browser would between two starts.
/// </summary>
public class MemoryLocalStorageService : ILocalStorageService
{
    public LocalStorage LocalStorage { get; set; } = LocalStorage.Default;

    public LocalStorage GetLocalStorage() => LocalStorage;

    public void SetLocalStorage(LocalStorage localStorage) => LocalStorage = localStorage;
}

/// <summary>
/// A bunit context with the services that Program.cs registers.
/// </summary>
public class AppTestContext : BunitContext
{
    public AppTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.Setup<AppRoot.BrowserInfo>("calsalia.setupRoot", _ => true).SetResult(new AppRoot.BrowserInfo("Windows NT 10.0", 1280));
        Services.AddSingleton<ILocalStorageService>(LocalStorageService);
        Services.AddSingleton<AppDispatcher>();
        Services.AddLocalization();
        Services.AddBlazoredToast();
        AppRouter.IsWasm = false;
    }

    public MemoryLocalStorageService LocalStorageService { get; } = new();

    public AppDispatcher Dispatcher => Services.GetRequiredService<AppDispatcher>();
}

