/*
 * An immutable modal for editing affiliate details, holding the form input, field errors and its
 * submit and cancel commands. Changing it means building a new instance, as ReplaceErrors does.
 */
namespace calsalia.com.client;

public class EditAffiliateDialog : IDialog, IHasCancelCommand
{
    public AffiliateFormInput Input { get; }
    public FormErrors Errors { get; }
    public IAction<App> SubmitCommand { get; }
    public IAction<App> CancelCommand { get; }

    public EditAffiliateDialog(AffiliateFormInput input, FormErrors errors, IAction<App> submitCommand, IAction<App> cancelCommand)
    {
        Input = input;
        Errors = errors;
        SubmitCommand = submitCommand;
        CancelCommand = cancelCommand;
    }
}
