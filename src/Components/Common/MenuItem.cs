/*
 * Draws no markup of its own. During initialization it hands itself, with its ChildContent,
 * Command and Href, to the cascading Menu that contains it.
 */
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components.Common;

public class MenuItem : BaseComponent {
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public IAction Command { get; set; }
    [Parameter] public string Href { get; set; }

    [CascadingParameter] public Menu Menu { get; set; }

    protected override void OnInitialized() {
        base.OnInitialized();
        // A cascading Menu is required; without one, Menu is null and this call throws
        // NullReferenceException.
        this.Menu.AddMenuItem(this);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
    }
}
