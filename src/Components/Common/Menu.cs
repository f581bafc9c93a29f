/*
 * Builds a navigation list from MenuItem children that register themselves. The Menu passes itself
 * down as a fixed cascading value, so its children can reach it and call AddMenuItem. Each
 * registration redraws the nav, so the nav above the child content grows as items arrive.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// Draws the MenuItems that register through the cascading value below: a link for an item with
/// an Href, otherwise a button that dispatches the item's Command.
/// </summary>
public class Menu : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Items keep their registration order, and that order is the order they are drawn in.
    /// </summary>
    public List<MenuItem> MenuItems { get; } = new List<MenuItem>();

    public void AddMenuItem(MenuItem menuItem) {
        // An item already in the list is ignored, so registering the same item again neither
        // duplicates it nor causes another render.
        if(MenuItems.Contains(menuItem)) return;
        MenuItems.Add(menuItem);
        StateHasChanged();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "nav");
        __builder.AddAttribute(1, "class", "menu column " + Class);
        foreach(var item in MenuItems) {
            if(item.Href != null) {
                __builder.OpenElement(2, "a");
                __builder.AddAttribute(3, "class", "menu__item");
                __builder.AddAttribute(4, "href", item.Href);
                __builder.AddContent(5, item.ChildContent);
                __builder.CloseElement();
            }
            else {
                __builder.OpenElement(6, "button");
                __builder.AddAttribute(7, "class", "menu__item");
                // The foreach variable is a fresh variable on each iteration, so every button's
                // lambda dispatches its own item's Command.
                __builder.AddAttribute(8, "onclick", EventCallback.Factory.Create(this, () =>
                    DispatcherHelper.Dispatch(item.Command.VerifyType<IAction<App>>(), AppDispatcher)));
                __builder.AddContent(9, item.ChildContent);
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.OpenComponent<CascadingValue<Menu>>(10);
        __builder.AddAttribute(11, "Value", this);
        // With IsFixed set, the children get the Menu instance once and are not re-rendered when
        // the cascading value changes.
        __builder.AddAttribute(12, "IsFixed", true);
        __builder.AddAttribute(13, "ChildContent", ChildContent);
        __builder.CloseComponent();
    }
}
