/*
 * Wraps a model of any type with a caller-chosen OK action, while cancel is fixed to the shared
 * command that closes the app modal.
 */
using calsalia.com.client;

public class OkCancelDialog<T> : IDialog, IHasCancelCommand
{
    public T Model { get; }
    public IAction<App> OkCommand { get; }

    public OkCancelDialog(T model, IAction<App> okCommand)
    {
        Model = model;
        OkCommand = okCommand;
    }

    public IAction<App> CancelCommand => CloseAppModalCommand.Instance;
}
