/*
 * Hosts a tab strip whose child TabItems register themselves through the cascading value this
 * component wraps around ChildContent. Each render draws one button per registered item, in
 * registration order, and the content panel of the selected item. Selection compares
 * SelectedLocator with an item's Locator when both exist, and SelectedItem with its Model
 * otherwise. Clicking an unselected tab reports its Model through OnSelectedItemChanged and, when
 * it has a Locator, dispatches navigation there. The component keeps no selection of its own, so
 * the highlight moves only when the parent passes a new SelectedItem or SelectedLocator.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class Tabs : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public EventCallback<object> OnSelectedItemChanged { get; set; }
    [Parameter] public string TabItemClass { get; set; }
    [Parameter] public string TabContentContainerClass { get; set; }
    [Parameter] public object SelectedItem { get; set; }
    [Parameter] public string SelectionMarkerClass { get; set; }
    [Parameter] public string TabItemPanelClass { get; set; }
    [Parameter] public object SelectedLocator { get; set; }
    [Parameter] public Orientation Orientation { get; set; }


    /// <summary>
    /// Items are added by TabItem.OnInitialized and removed by TabItem.Dispose. List order is
    /// registration order, and that order sets the button order in the strip.
    /// </summary>
    public List<TabItem> TabItems { get; } = new List<TabItem>();

    public bool IsVerticalTabs => Orientation == Orientation.Vertical;

    /// <summary>
    /// This is null when no registered item matches, and then no content panel is drawn.
    /// </summary>
    private TabItem? SelectedTabItem {
        get {
            if(!TabItems.TryGet(item => IsSelected(item), out var tabItem)) return null;
            return tabItem;
        }
    }

    protected override void OnParametersSet() {
        // At least one selection key is required; without the locator path an item is selected
        // only when SelectedItem equals its Model.
        if(SelectedItem == null && SelectedLocator == null) throw new InvalidOperationException("SelectedItem and SelectedLocator can't both be null");
        base.OnParametersSet();
    }

    /// <summary>
    /// Items register while the children initialize, after this component has already drawn its
    /// strip. StateHasChanged triggers a second render that includes them, and the Contains check
    /// keeps a repeated registration from adding a duplicate button.
    /// </summary>
    public void AddTabItem(TabItem tabItem) {
        if(TabItems.Contains(tabItem)) return;
        TabItems.Add(tabItem);
        StateHasChanged();
    }

    public void RemoveTabItem(TabItem tabItem) {
        // A re-render is requested only when the item was actually in the list.
        if(TabItems.Remove(tabItem)) StateHasChanged();
    }

    private void SelectTabItem(TabItem item) {
        // The callback is not awaited, so navigation is dispatched right after the parent's
        // handler starts, not after it finishes.
        OnSelectedItemChanged.InvokeAsync(item.Model);
        if(item.Locator != null)
            DispatchCommand((App app) => app.NavigateTo(item.Locator));
    }

    private bool IsSelected(TabItem item) {
        // For example, with SelectedLocator = L and an item whose Locator equals L, the item is
        // selected whatever its Model is.
        if(SelectedLocator != null && item.Locator != null)
            return item.Locator.Equals(SelectedLocator);
        // With only SelectedLocator given, an item without a Locator is not selected.
        return SelectedItem?.Equals(item.Model) ?? false;
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "div");
        // The name of the Orientation value, Horizontal or Vertical, becomes a CSS class on the
        // root.
        __builder.AddAttribute(1, "class", Class + $" tabs column gap_2x {Orientation}");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "column");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "row  tabs__items-panel scrollable  " + TabItemPanelClass);
        foreach(var item in TabItems) {
            // The selected tab gets no onclick handler, so clicking it again does nothing.
            if(IsSelected(item)) {
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "tab-item__container selected");
                __builder.OpenElement(8, "button");
                __builder.AddAttribute(9, "class", "tab-item row gap_1x centered container selected " + TabItemClass + " " + item.Class);
                // A non-null Header is used even when HeaderContent is also set.
                if(item.Header == null) {
                    __builder.AddContent(10, item.HeaderContent);
                } else {
                    __builder.AddContent(11, item.Header);
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(12, "\r\n                        ");
                __builder.OpenElement(13, "div");
                __builder.AddAttribute(14, "class", "tab-item__selection-marker " + SelectionMarkerClass);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else {
                __builder.OpenElement(15, "button");
                __builder.AddAttribute(16, "class", "tab-item row gap_1x centered container " + TabItemClass + " " + item.Class);
                __builder.AddAttribute(17, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (evt) => {
                    SelectTabItem(item);
                }));
                if(item.Header == null) {
                    __builder.AddContent(18, item.HeaderContent);
                } else {
                    __builder.AddContent(19, item.Header);
                }
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(20, "\r\n            ");
        __builder.OpenComponent<Separator>(21);
        __builder.CloseComponent();
        __builder.CloseElement();
        // The getter searches TabItems again on each read, here and on the next lines.
        if(SelectedTabItem is not null) {
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "class", "stretched column block " + TabContentContainerClass);
            __builder.AddContent(24, SelectedTabItem.ChildContent);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(25, "\r\n");
        // IsFixed tells Blazor the value never changes, so the TabItems receive this instance once
        // without subscribing to updates.
        __builder.OpenComponent<CascadingValue<Tabs>>(26);
        __builder.AddAttribute(27, "Value", this);
        __builder.AddAttribute(28, "IsFixed", true);
        __builder.AddAttribute(29, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(30, ChildContent);
        }
        ));
        __builder.CloseComponent();
    }
}
