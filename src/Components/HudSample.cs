/*
 * Renders one sample HUD entry in a row: a coloured marker, VPIP and PFR as one figure, then the
 * hand count in low-priority text.
 */
using Microsoft.AspNetCore.Components;

namespace calsalia.com.client.Components;

/// <summary>
/// A sample of the HUD over a seat: VPIP/PFR and hands, with the marker colour of the player.
/// </summary>
public class HudSample : BaseComponent
{
    [Parameter] public int Vpip { get; set; }
    [Parameter] public int Pfr { get; set; }
    [Parameter] public int Hands { get; set; }
    [Parameter] public string ColorMarker { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hud-sample row gap_1x " + Class);
        __builder.OpenElement(2, "span");
        __builder.AddAttribute(3, "class", "hud-sample__marker");
        // ColorMarker is put into the inline style as it is, so it must be a CSS colour value such
        // as "#f00" or "red".
        __builder.AddAttribute(4, "style", "background-color: " + ColorMarker);
        __builder.CloseElement();
        __builder.OpenElement(5, "span");
        // For example, Vpip 24 and Pfr 18 show as "24/18".
        __builder.AddContent(6, $"{Vpip}/{Pfr}");
        __builder.CloseElement();
        __builder.OpenElement(7, "span");
        __builder.AddAttribute(8, "class", "priority_low");
        __builder.AddContent(9, Hands);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
