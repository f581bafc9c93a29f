/// <summary>
/// Stateless IDialog reached through one shared, static Instance field.
/// </summary>
public class NullDialog : IDialog
{
    public static NullDialog Instance = new();
}
