/*
 * An immutable modal for affiliate registration, holding the form input, field errors and its
 * submit and cancel commands. New errors produce a copy through ReplaceErrors rather than a
 * mutation.
 */
namespace calsalia.com.client;

public class RegisterAffiliateDialog : IDialog, IHasCancelCommand
{
    public AffiliateFormInput Input { get; }
    public FormErrors Errors { get; }
    public IAction<App> SubmitCommand { get; }
    public IAction<App> CancelCommand { get; }

    public RegisterAffiliateDialog(AffiliateFormInput input, FormErrors errors, IAction<App> submitCommand, IAction<App> cancelCommand)
    {
        this.Input = input;
        this.Errors = errors;
        this.SubmitCommand = submitCommand;
        this.CancelCommand = cancelCommand;
    }
}
