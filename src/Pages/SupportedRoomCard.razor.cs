/*
 * Card component that takes a required room name string from its parent.
 */
using calsalia.com.client.Components;

namespace calsalia.com.client.Pages;

public partial class SupportedRoomCard : BaseComponent
{
    [Parameter]
    public string Room { get; set; } = null!;
}
