using calsalia.com.client;

/// <summary>
/// Yes/Cancel prompt: the caller supplies both the confirm and the cancel actions.
/// </summary>
public class YesNoCancelDialog : IDialog, IHasCancelCommand
{
    public string Message { get; }
    public IAction<App> OkCommand { get; }
    public IAction<App> CancelCommand { get; }

    public YesNoCancelDialog(string message, IAction<App> okCommand, IAction<App> cancelCommand)
    {
        Message = message;
        OkCommand = okCommand;
        CancelCommand = cancelCommand;
    }
}
