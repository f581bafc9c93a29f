using BaseComponent = Microsoft.AspNetCore.Components.ComponentBase;

namespace calsalia.com.client
{
    public partial class _Imports : BaseComponent
    {
    }
}
