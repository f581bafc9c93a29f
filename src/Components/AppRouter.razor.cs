using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

namespace calsalia.com.client.Components;

/// <summary>
/// Keeps app state and the browser address in step in both directions.
/// </summary>
public class AppRouter: BaseComponent
{
    public static bool IsWasm;
    
    /// <summary>
    /// The address last pushed by NavigateToUrl or reported by the browser. NavigateToUrl returns
    /// early for an equal url, so a render before the browser reports a push does not push it again.
    /// </summary>
    private string _previousUrl;

    /// <summary>
    /// The app's url when the address was found to map to no page; until the app moves elsewhere
    /// the address is left as it is.
    /// </summary>
    private string _notFoundAppUrl;
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Shows NotFound when the current address could not be mapped to a page.
        if (LocationFound)
        {
            __builder.AddContent(0, this.Found);
        }
        else
        {
            __builder.AddContent(1, this.NotFound);
        }
    }
    
    [CascadingParameter] public App App { get; set; }

    [Parameter]
    public RenderFragment Found { get; set; }

    [Parameter]
    public RenderFragment NotFound { get; set; }

    [Inject] private AppDispatcher AppDispatcher { get; set; }
    
    [Inject] private IJSRuntime Runtime { get; set; }

    [Inject] private INavigationInterception NavigationInterception { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Contains <c>false</c> value when URI, received from <see cref="NavigationManager"/> cannot be mapped to existing page
    /// </summary>
    public bool LocationFound { get; set; } = true;

    public bool IsRendered { get; set; }

    /// <summary>
    /// We need it to set app state from URI. Every time we press the Back or Forward buttons in a browser, app state will be updated.
    /// After it, we will make calls and app will show the data of a new state. 
    /// When we refresh the page, all the data will be reloaded from API.
    /// </summary>
    protected override void OnInitialized()
    {
        // On start, a non-root address is turned into app state so a deep link or refresh opens
        // that page.
        if (!UrlHelper.IsRootUri(NavigationManagerHelper.GetRelativeUri(NavigationManager)))
        {
            try
            {
                this.DispatchCommand(app => NavigationHelper.NavigateTo(app, NavigationHelper.ParseUrl(NavigationManagerHelper.GetRelativeUri(NavigationManager))));
            }
            catch (LocationNotFoundException)
            {
                SetLocationNotFound();
            }
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Link clicks are intercepted only from here, so they raise LocationChanged instead of
            // reloading the page.
            await NavigationInterception.EnableNavigationInterceptionAsync();
            NavigationManager.LocationChanged += OnNavigationManagerLocationChanged;

            // From now on, parameter updates may push app state into the address.
            IsRendered = true;

            // Check the url to redirect properly
            string currentUrl = App.CurrentUrl;
            // The app state may already point elsewhere than the address; the address is then
            // brought in line.
            if (!IsAddressLeftAsItIs(currentUrl) && !UrlHelper.UriEqualsIgnoringAnchor(NavigationManagerHelper.GetRelativeUri(NavigationManager), currentUrl))
            {
                await NavigateToUrl(currentUrl);
            }

            // The body gets the current page type as its class.
            await Runtime.InvokeVoidAsync("calsalia.setBodyPageClass", NavigationHelper.GetPage(App.Locator).ToString());
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    private async void OnNavigationManagerLocationChanged(object sender, LocationChangedEventArgs args)
    {
        string relativeLocation = NavigationManagerHelper.GetRelativeUri(NavigationManager);
        _previousUrl = relativeLocation;
        
        // We need to navigate only when app state doesn't correspond to URI to escape recursion: 
        // (app state, url) => OnParametersSet => navigate to anchor => app state, url) => navigate to anchor => ...
        // But we need to check if it's a valid location. When page is not found, NotFound page will appear
        string currAppUrl = App.CurrentUrl;
        // A failed previous lookup always retries, even when the address seems to match the state.
        if (!UrlHelper.UriEqualsIgnoringAnchor(relativeLocation, currAppUrl) || !LocationFound)
        {
            try
            {
                DispatcherHelper.Dispatch(new Command<App>(app => NavigationHelper.NavigateTo(app, relativeLocation)), AppDispatcher);
                LocationFound = true;
            }
            catch (LocationNotFoundException)
            {
                // An unknown address leaves the state as is and switches the view to NotFound.
                SetLocationNotFound();
            }

            // The dispatch may have rendered before LocationFound changed.
            StateHasChanged();
        }

        // Runs after every location change, so the body class follows the page.
        await Runtime.InvokeVoidAsync("calsalia.setBodyPageClass", NavigationHelper.GetPage(App.Locator).ToString());
    }

    protected async override Task OnParametersSetAsync()
    {
        // Before first render the address is left alone; OnAfterRenderAsync handles the first
        // sync.
        if (!IsRendered)
        {
            return;
        }

        // It will perform here only when App changes it's state (we don't change app state from URI by navigation)
        string currentUrl = App.CurrentUrl;
        // Addresses that differ only by anchor are left to AnchorNavigator.
        if (!IsAddressLeftAsItIs(currentUrl) && !UrlHelper.UriEqualsIgnoringAnchor(NavigationManagerHelper.GetRelativeUri(NavigationManager), currentUrl))
        {
            await NavigateToUrl(currentUrl);
        }
    }

    private async Task NavigateToUrl(string url)
    {
        // A language change needs a full reload so the page comes back in the new language.
        if (LanguageHelper.GetCurrentLanguage() != App.Language)
        {
            if (IsWasm)
            {
                NavigationManager.NavigateTo(url, forceLoad: true);
            }
            else
            {
                LanguageHelper.SetLanguage(App.Language);
                NavigationManager.NavigateTo(url, forceLoad: true);
            }
        }
        else
        {
            if (_previousUrl == url)
            {
                return;
            }
            _previousUrl = url;
            
            // An address that maps to no page has no page type to compare.
            PageType pageType = !LocationFound ? PageType.NotFound : NavigationHelper.GetPage(
                NavigationHelper.GetLocator(
                    NavigationHelper.ParseUrl(
                        NavigationManagerHelper.GetRelativeUri(NavigationManager))));

            // Within the same page type only the browser history is updated by script, so the page
            // is not rebuilt.
            if (NavigationHelper.GetPage(NavigationHelper.GetLocator(NavigationHelper.ParseUrl(url))) == pageType)
            {
                await Runtime.InvokeVoidAsync("calsalia.navigateToState", App.CurrentUrl);
            }
            else
            {
                // A different page type goes through the router without a full reload.
                NavigationManager.NavigateTo(url, forceLoad: false);
            }
        }
    }

    private void SetLocationNotFound()
    {
        LocationFound = false;
        _notFoundAppUrl = App.CurrentUrl;
    }

    private bool IsAddressLeftAsItIs(string currentUrl) => !LocationFound && currentUrl == _notFoundAppUrl;

}
