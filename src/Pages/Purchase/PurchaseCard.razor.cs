/*
 * Card wrapper component whose body is supplied by the parent as child content.
 */
using calsalia.com.client.Components;

namespace calsalia.com.client.Pages.Purchase;

public partial class PurchaseCard : BaseComponent
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
}
