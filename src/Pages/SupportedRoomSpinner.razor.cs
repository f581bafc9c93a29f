using calsalia.com.client.Components;

namespace calsalia.com.client.Pages;

public partial class SupportedRoomSpinner : BaseComponent
{
}
