/*
 * Renders nothing: its render tree is left empty, so placing it adds no markup.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace calsalia.com.client.Components
{
    public class EmailInput : BaseComponent
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
    }
}
