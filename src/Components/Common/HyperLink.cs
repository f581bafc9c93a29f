using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace calsalia.com.client.Components.Common;

/// <summary>
/// A link. With a Locator it points at that page of the app and a click navigates inside the app;
/// otherwise it is a plain link to Href, such as an installer or another site.
/// </summary>
public class HyperLink : BaseComponent {
    [Parameter] public LinkStyle LinkStyle { get; set; }
    [Parameter] public ILocator Locator { get; set; }
    [Parameter] public string Href { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [CascadingParameter] public App App { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "a");
        __builder.AddAttribute(1, "class", $"hyper-link hyper-link_style_{LinkStyle} {Class}".ToLower());
        if(Locator != null) {
            __builder.AddAttribute(2, "href", NavigationHelper.GetRootUrl(Locator, App?.Language ?? Language.English));
            __builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DispatchCommand(app => app.NavigateTo(Locator))));
            __builder.AddEventPreventDefaultAttribute(4, "onclick", true);
        }
        else {
            __builder.AddAttribute(5, "href", Href);
        }
        __builder.AddContent(6, ChildContent);
        __builder.CloseElement();
    }
}
