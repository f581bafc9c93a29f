/*
 * Lists the tabs of the affiliate dashboard; PromoCodes carries a spaced display name.
 */
namespace calsalia.com.client;

public enum AffiliateDashboardTab {
    Home,
    Purchases,
    Entries,
    Banners,
    Links,
    [Name("Promo Codes")]
    PromoCodes
}
