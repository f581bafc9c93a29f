/*
 * Reducer action returning a copy of App whose modal is NullDialog.Instance.
 */
using calsalia.com.client;

public class CloseAppModalCommand : IAction<App>, IAction
{
    public static CloseAppModalCommand Instance = new CloseAppModalCommand();
    
    public App Reduce(App app)
    {
        return app with { Modal = NullDialog.Instance };
    }
}
