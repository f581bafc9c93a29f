/*
 * Root component: starts the dispatcher from App.Default, renders again on each AppChanged and
 * queues the current user's load. After the first render a browser function returns the user agent
 * and width, and it calls OnWindowResized back on later resizes so that App.Screen tracks the
 * width band. Each render cascades one App snapshot, the OS, the language and the images URL, and
 * lets AppRouter place the current page with its model. A pending toast is shown after render and
 * then cleared by a dispatch.
 */
using System.Reflection;
using Blazored.Toast;
using Blazored.Toast.Services;
using calsalia.com.client.Components;
using calsalia.com.client.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace calsalia.com.client;

/// <summary>
/// The root: it starts the dispatcher, renders again on every dispatch and hands the state down.
/// </summary>
public class AppRoot : ComponentBase, IDisposable
{
    [Inject] private AppDispatcher AppDispatcher { get; set; }
    [Inject] private IJSRuntime Runtime { get; set; }
    [Inject] private IToastService ToastService { get; set; }

    private CurrentOS _currentOS;
    private DotNetObjectReference<AppRoot> _reference;

    public App App => AppDispatcher.App;

    protected override void OnInitialized()
    {
        // Start has to come before any dispatch, because Dispatch reads App and SendAsync uses its
        // LocalStorage token.
        AppDispatcher.Start(App.Default);
        AppDispatcher.AppChanged += OnAppChanged;
        // Only queues the `me` query. LoadCurrentUser leaves App unchanged when nobody is logged
        // in or the user is already resolved.
        DispatcherHelper.Dispatch(new Command<App>(AppHelper.LoadCurrentUser), AppDispatcher);
    }

    /// <summary>
    /// Dispatch can run after an await in SendAsync, so the re-render is handed to the renderer
    /// through InvokeAsync.
    /// </summary>
    private void OnAppChanged(App app) => InvokeAsync(StateHasChanged);

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _reference = DotNetObjectReference.Create(this);
            // The browser side gets a reference to this component and the name of the resize
            // callback. The reference is kept so Dispose can release it.
            var browser = await Runtime.InvokeAsync<BrowserInfo>("calsalia.setupRoot", _reference, nameof(OnWindowResized));
            // Any user agent containing "Mac OS", in any letter case, counts as MacOs; all others
            // count as WindowsOrOther.
            _currentOS = browser.UserAgent.Contains("Mac OS", StringComparison.OrdinalIgnoreCase) ? CurrentOS.MacOs : CurrentOS.WindowsOrOther;
            // Sets the first Screen from the initial width instead of waiting for a resize.
            OnWindowResized(browser.Width);
        }

        // Clearing the toast dispatches and renders again. That render finds Toast null, so each
        // toast is shown once.
        if (App.Toast is { } toast)
        {
            ToastService.ShowToast(toast.Level, toast.Message);
            DispatcherHelper.Dispatch(new Event<App>(app => app with { Toast = null }), AppDispatcher);
        }
    }

    [JSInvokable]
    public void OnWindowResized(int width)
    {
        // Width bands: 767 gives Mobile, 768 to 1023 Tablet, 1024 to 1439 Laptop, 1440 and up
        // Desktop.
        var screen = width switch
        {
            < 768 => Screens.Mobile,
            < 1024 => Screens.Tablet,
            < 1440 => Screens.Laptop,
            _ => Screens.Desktop
        };

        // Resizes within one band cause no dispatch and no render.
        if (App.Screen != screen)
            DispatcherHelper.Dispatch(new Event<App>(app => app with { Screen = screen }), AppDispatcher);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The state is read once, so every cascade and the page see the same snapshot in this
        // render.
        var app = App;

        builder.OpenComponent<CascadingValue<App>>(0);
        builder.AddAttribute(1, "Value", app);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(osBuilder =>
        {
            osBuilder.OpenComponent<CascadingValue<CurrentOS>>(3);
            osBuilder.AddAttribute(4, "Value", _currentOS);
            osBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(languageBuilder =>
            {
                languageBuilder.OpenComponent<CascadingValue<Language>>(6);
                languageBuilder.AddAttribute(7, "Value", app.Language);
                languageBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(imagesBuilder =>
                {
                    imagesBuilder.OpenComponent<CascadingValue<string>>(9);
                    imagesBuilder.AddAttribute(10, "Name", "ImagesUrl");
                    // Falls back to an empty string when BlogHelper.Host is null.
                    imagesBuilder.AddAttribute(11, "Value", BlogHelper.Host?.GetImagesUrl(app.Language) ?? "");
                    imagesBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(content => BuildContent(content, app)));
                    imagesBuilder.CloseComponent();
                }));
                languageBuilder.CloseComponent();
            }));
            osBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void BuildContent(RenderTreeBuilder builder, App app)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "app column");
        builder.OpenComponent<AppRouter>(2);
        builder.AddAttribute(3, "Found", (RenderFragment)(found => BuildPage(found, app)));
        builder.AddAttribute(4, "NotFound", (RenderFragment)(notFound =>
        {
            notFound.OpenComponent<NotFoundPage>(5);
            notFound.CloseComponent();
        }));
        builder.CloseComponent();
        builder.OpenComponent<AnchorNavigator>(6);
        builder.CloseComponent();
        // The dialog is rendered only while a modal is open; NullDialog means none.
        if (app.Modal is not NullDialog)
        {
            builder.OpenComponent<AppDialog>(9);
            builder.AddAttribute(10, "Model", app.Modal);
            builder.CloseComponent();
        }
        builder.OpenComponent<BlazoredToasts>(7);
        builder.CloseComponent();
        builder.OpenComponent<Footer>(8);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// A page that declares a Model parameter gets the current page model; a page type that has no
    /// page yet shows NotFound. Each page has a cascade of its own, keyed by the page type: the page
    /// that is left is disposed with it, so the state of another page never reaches it.
    /// </summary>
    private static void BuildPage(RenderTreeBuilder builder, App app)
    {
        // A page type without a component type is shown as NotFound.
        var page = PageHelper.GetPageComponentType(app.PageType) is null ? PageType.NotFound : app.PageType;
        // Model counts only as a property marked [Parameter]. Without one, Parameters is null and
        // no model is passed.
        var hasModel = PageHelper.GetPageComponentType(page).GetProperty("Model")?.GetCustomAttribute<ParameterAttribute>() is not null;

        builder.OpenComponent<CascadingValue<App>>(0);
        // Keying by page type makes Blazor drop and rebuild this subtree when the page type
        // changes, instead of reusing its components.
        builder.SetKey(page);
        builder.AddAttribute(1, "Value", app);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(pageBuilder =>
        {
            pageBuilder.OpenComponent<AppPageView>(3);
            pageBuilder.AddAttribute(4, "Page", page);
            pageBuilder.AddAttribute(5, "Parameters", hasModel ? new Dictionary<string, object> { ["Model"] = app.CurrentPageModel } : null);
            pageBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    public void Dispose()
    {
        // Without this, the dispatcher would keep calling into this component after disposal.
        AppDispatcher.AppChanged -= OnAppChanged;
        _reference?.Dispose();
    }

    public record BrowserInfo(string UserAgent, int Width);
}
