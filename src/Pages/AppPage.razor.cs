/*
 * Maps a PageType to its component class through PageHelper.GetPageComponentType and renders that
 * class with DynamicComponent. The Parameters dictionary, which may be null, is forwarded as that
 * component's parameters.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Pages
{
    public class AppPageView : BaseComponent
    {
        [Parameter]
        public PageType Page { get; set; }
        [Parameter]
        public IDictionary<string, object>? Parameters { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DynamicComponent>(0);
            builder.AddAttribute(1, "Type", PageHelper.GetPageComponentType(Page));
            builder.AddAttribute(2, "Parameters", Parameters);
            builder.CloseComponent();
        }
    }
}
