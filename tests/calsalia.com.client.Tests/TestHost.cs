using System.Collections.Concurrent;
using Blazored.Toast;
using Bunit;
using calsalia.com.client.Components;
using GraphQL.Client;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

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
/// The backend stand-in hosted in this process; what it logs is kept in Log.
/// </summary>
public class BackendFixture : WebApplicationFactory<Program>, ILoggerProvider
{
    public ConcurrentQueue<string> Log { get; } = new();

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.ConfigureLogging(logging => logging.AddProvider(this));

    public IHost CreateHost()
    {
        var client = CreateClient();
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["BackendUri"] = client.BaseAddress.ToString() })
            .Build();

        return new HttpClientHost(client, configuration);
    }

    /// <summary>
    /// What the browser keeps after the user of the stand-in has logged in.
    /// </summary>
    public LocalStorage GetSession(Backend.User user)
    {
        var store = Services.GetRequiredService<Backend.Store>();
        lock (store.Lock)
            return LocalStorage.Default with
            {
                UserId = user.Id,
                UserClaims = new UserClaims((Role)user.Role, user.AffiliateId != 0, user.HasEnterpriseAccount),
                Token = store.OpenSession(user).Token
            };
    }

    ILogger ILoggerProvider.CreateLogger(string categoryName) => new QueueLogger(Log);

    private class QueueLogger(ConcurrentQueue<string> log) : ILogger
    {
        public IDisposable BeginScope<TState>(TState state) => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            log.Enqueue(formatter(state, exception));
    }
}

/// <summary>
/// A bunit context with the services that Program.cs registers; requests go to the given host.
/// </summary>
public class AppTestContext : BunitContext
{
    public AppTestContext(IHost host = null)
    {
        // Replies come from the stand-in on other threads; a busy machine may take a while.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.Setup<AppRoot.BrowserInfo>("calsalia.setupRoot", _ => true).SetResult(new AppRoot.BrowserInfo("Windows NT 10.0", 1280));
        Services.AddSingleton<ILocalStorageService>(LocalStorageService);
        Services.AddSingleton(host ?? new HttpClientHost(new HttpClient(), new ConfigurationBuilder().Build()));
        Services.AddSingleton<AppDispatcher>();
        Services.AddLocalization();
        Services.AddBlazoredToast();
        AppRouter.IsWasm = false;
    }

    public MemoryLocalStorageService LocalStorageService { get; } = new();

    public AppDispatcher Dispatcher => Services.GetRequiredService<AppDispatcher>();

    /// <summary>
    /// Starts the app on an address, as the browser does on a deep link.
    /// </summary>
    protected IRenderedComponent<AppRoot> Open(string address)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(address);
        return Render<AppRoot>();
    }
}
