/// <summary>
/// A dialog model shown in App.Modal.
/// </summary>
public interface IDialog
{
}
