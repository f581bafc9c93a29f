
namespace calsalia.com.client
{
    // AffiliateDashboardLocator is a record that implements ILocator
    // It represents the affiliate dashboard page with tab and pagination info
    [Page(PageType.AffiliateDashboard)]
    public record AffiliateDashboardLocator(AffiliateDashboardTab Tab, int PageIndex) : ILocator
    {
        // Default instance with home tab
        public static AffiliateDashboardLocator Default = new(AffiliateDashboardTab.Home, 0);
    }
}
