/*
 * Starts the WebAssembly client. It registers the root components and services, points the blog
 * and manual helpers at one press host built from the PressUri setting, and builds the host. It
 * then sets the app language from the current address and runs.
 */
using Blazored.Toast;
using calsalia.com.client;
using calsalia.com.client.Components;
using GraphQL.Client;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<AppRoot>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddSingleton<AppDispatcher>();
builder.Services.AddSingleton(_ => new HttpClient());
builder.Services.AddSingleton<IHost, HttpClientHost>();
builder.Services.AddSingleton<ILocalStorageService, BrowserLocalStorageService>();
builder.Services.AddLocalization();
builder.Services.AddBlazoredToast();

AppRouter.IsWasm = true;
// This HttpClient is created here rather than taken from the container, and BlogHelper and
// ManualHelper share the one host.
var pressHost = new calsalia.com.client.Press.HttpPressHost(new HttpClient(), builder.Configuration["PressUri"]);
BlogHelper.Host = pressHost;
ManualHelper.Host = pressHost;
NavigationHelper.BaseUri = builder.HostEnvironment.BaseAddress;

var host = builder.Build();
// Resolved from the built host, because the navigation manager is only available after Build.
var navigationManager = host.Services.GetRequiredService<NavigationManager>();
// The page was loaded in the language of its address; AppRouter reloads when the app's differs.
LanguageHelper.SetLanguage(NavigationHelper.ParseUrl(NavigationManagerHelper.GetRelativeUri(navigationManager)).Language);

await host.RunAsync();
