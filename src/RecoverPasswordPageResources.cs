/*
 * Declares an empty class with no members, state or behavior.
 */
namespace calsalia.com.client;

public class RecoverPasswordPageResources
{
}
