/*
 * Draws one image for every member of PaymentSystem, in the order Enum.GetValues returns them,
 * inside a row.
 */
namespace calsalia.com.client.Components;

/// <summary>
/// One logo for each payment system, named by its Name attribute where it has one.
/// </summary>
public class PaymentSystemLogos : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "payment-system-logos row gap_2x " + Class);
        foreach (var paymentSystem in Enum.GetValues<PaymentSystem>())
        {
            __builder.OpenElement(2, "img");
            __builder.AddAttribute(3, "class", "payment-system-logo");
            // The file name is the member's name. For example, a member named Visa loads
            // ./images/payment-systems/Visa.png.
            __builder.AddAttribute(4, "src", $"./images/payment-systems/{paymentSystem}.png");
            // Without a Name attribute, the alt text falls back to the member's name.
            __builder.AddAttribute(5, "alt", paymentSystem.TryGetEnumAttribute(out NameAttribute name) ? name.Value : paymentSystem.ToString());
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
