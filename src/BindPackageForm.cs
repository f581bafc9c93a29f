/*
 * Immutable form state that pairs validation errors with two in-progress request flags.
 */
namespace calsalia.com.client;

public record BindPackageForm(FormErrors FormErrors, bool IsRemoving, bool IsBinding)
{
    /// <summary>
    /// Starting state, with default errors and no request running.
    /// </summary>
    public static BindPackageForm Default = new BindPackageForm(FormErrors.Default, IsRemoving: false, IsBinding: false);

    /// <summary>
    /// True while either request runs: IsRemoving false and IsBinding true gives true.
    /// </summary>
    public bool IsRequesting => IsRemoving || IsBinding;
}
