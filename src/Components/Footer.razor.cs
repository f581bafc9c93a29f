/*
 * Renders both footer layouts on every render: the mobile one inside a tablet-or-mobile wrapper
 * and the desktop one inside laptop-or-wider. Nothing here chooses between them, so which one
 * shows is left to the styling of those wrapper classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Components
{
    public class Footer : BaseComponent
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "tablet-or-mobile");
            __builder.OpenComponent<FooterMobile>(2);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "laptop-or-wider");
            __builder.OpenComponent<FooterDesktop>(6);
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
