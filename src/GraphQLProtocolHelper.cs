/*
 * Gives the value of a currency's Symbol attribute.
 */
namespace calsalia.com.client;

public static class GraphQLProtocolHelper
{
    public static string GetSymbol(this Currency currency) => currency.GetEnumAttribute<SymbolAttribute>().Value;
}
