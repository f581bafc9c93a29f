/*
 * Exposes an App-level action to run when something is cancelled.
 */
using calsalia.com.client;

public interface IHasCancelCommand {
    IAction<App> CancelCommand { get; }
}
