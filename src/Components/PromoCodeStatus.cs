/*
 * Renders a Blazor span for a promo code status: accepted shows a localized "Accepted!", declined
 * shows a localized "Declined." followed by its localized reason, and any other model renders
 * nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Components;

public class PromoCodeStatus : BaseComponent
{
    [Parameter]
    public IPromoCodeStatus Model { get; set; } = default!;

    /// <summary>
    /// Looks up the Reason text of a declined status, so the caller picks which resource set
    /// translates reasons.
    /// </summary>
    [Parameter]
    public IStringLocalizer ReasonLocalizer { get; set; } = default!;

    [Inject]
    IStringLocalizer<CommonResources> CommonLoc { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // A null Model matches neither case.
        switch (Model)
        {
            case AcceptedPromoCodeStatus:
                __builder.OpenElement(0, "span");
                __builder.AddContent(1, this.CommonLoc["Accepted!"]);
                __builder.CloseElement();
                break;
            case DeclinedPromoCodeStatus s:
                __builder.OpenElement(2, "span");
                __builder.AddAttribute(3, "class", "validation-message");
                __builder.AddContent(4, this.CommonLoc["Declined."]);
                // The space separates the two localized parts.
                __builder.AddContent(5, " ");
                __builder.AddContent(6, this.ReasonLocalizer[s.Reason]);
                __builder.CloseElement();
                break;
        }
    }
}
