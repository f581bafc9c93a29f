/*
 * Carries a single settable string and has no behaviour.
 */
namespace calsalia.com.client.Models;

public class AppBox
{
    public string BinaryString { set; get; }

    /// <summary>
    /// BinaryString stays null until assigned.
    /// </summary>
    public AppBox() { }
}
