/*
 * Scrolls the page, through JavaScript calls, to the element named by the URL anchor, both on
 * first render and whenever the location changes. When the element is not in the page yet, the
 * anchor id is kept, and every later render tries again. This stops once it scrolls or the URL
 * loses its anchor.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace calsalia.com.client.Components;

public class AnchorNavigator: BaseComponent
{

    /// <summary>
    /// The anchor still waiting to be scrolled to. Null means nothing is pending.
    /// </summary>
    private string _targetAnchorId;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }
    
    [CascadingParameter] public App App { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Subscribes on first render, then handles the current URL directly, since no change
            // event fires for the address the page loaded with.
            NavigationManager.LocationChanged += (s, e) => { OnNavigationManagerLocationChanged(NavigationManagerHelper.GetRelativeUri(NavigationManager)); };
            OnNavigationManagerLocationChanged(NavigationManagerHelper.GetRelativeUri(NavigationManager));
        }
        else
        {
            if (_targetAnchorId != null)
            {
                await TryScrollToAnchor(_targetAnchorId);    
            }
        }

        await base.OnAfterRenderAsync(firstRender);
    }
    
    private async void OnNavigationManagerLocationChanged(string newLocation)
    {
        if (UrlHelper.TryGetUrlAnchorId(newLocation, out string anchorId))
        {
            await TryScrollToAnchor(anchorId);    
        }
        else
        {
            _targetAnchorId = null;
        }
    }
    
    private async Task TryScrollToAnchor(string anchorId)
    {
        // Anchors in the URL are percent-encoded, so an id such as my%20part becomes "my part"
        // before the lookup.
        anchorId = Uri.UnescapeDataString(anchorId);
        if (await Runtime.InvokeAsync<bool>("calsalia.containsElementId", anchorId))
        {
            await Runtime.InvokeVoidAsync("calsalia.scrollToElementById", anchorId);
            _targetAnchorId = null;
        }
        else
        {
            _targetAnchorId = anchorId;
        }
    }

    [Inject] private IJSRuntime Runtime { get; set; }
    
    [Inject] private NavigationManager NavigationManager { get; set; }

}
