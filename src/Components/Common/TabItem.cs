/*
 * Draws no markup itself. It joins the cascading Tabs on initialization and leaves on disposal,
 * and Tabs draws its Header or HeaderContent in the strip and its ChildContent when Model or
 * Locator marks it selected.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class TabItem : BaseComponent, IDisposable {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string Header { get; set; }
    [Parameter] public string Link { get; set; }
    [Parameter] public ILocator Locator { get; set; }
    [Parameter] public RenderFragment HeaderContent { get; set; }
    [Parameter] public string TabItemsContainerClass { get; set; }
    [Parameter] public object Model { get; set; }

    [CascadingParameter] public Tabs ParentTabs { get; set; }

    protected override void OnInitialized() {
        // The null-conditional call lets a TabItem sit outside any Tabs without throwing. In that
        // case it simply shows nothing.
        ParentTabs?.AddTabItem(this);
    }

    /// <summary>
    /// A tab that leaves the page leaves the strip too.
    /// </summary>
    public void Dispose() {
        ParentTabs?.RemoveTabItem(this);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
    }
}
