/*
 * Three currencies with fixed numbers, each tagged with its symbol.
 */
namespace calsalia.com.client;

public enum Currency {
    [Symbol("$")]
    Dollar = 1,
    [Symbol("€")]
    Euro = 2,
    [Symbol("¥")]
    Yuan = 3,
}
