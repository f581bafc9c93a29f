/*
 * Wraps a dialog model in a container element and lets JavaScript close it. On first render, the
 * root element and a .NET reference to this component are passed to a setup script, which can
 * later invoke CloseDialog.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace calsalia.com.client.Components;

public class AppDialog: BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // The model's runtime type name becomes a class suffix, so each dialog type can be styled
        // separately.
        __builder.AddAttribute(1, "class", "app-dialog " + Class + " app-dialog__" + Model.GetType().Name);
        __builder.AddElementReferenceCapture(2, (__value) => { this.RootElement = __value; });
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "app-dialog__container");
        __builder.OpenComponent<DialogView>(5);
        __builder.AddAttribute(6, "Model", Model);
        __builder.AddAttribute(7, "Class", "stretched");
        __builder.CloseComponent();
        __builder.CloseElement(); 
        __builder.CloseElement();
    }

    /// <summary>
    /// Expected to be non-null.
    /// </summary>
    [Parameter]
    public IDialog Model { get; set; }

    private ElementReference RootElement { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await Runtime.InvokeVoidAsync("calsalia.setupAppDialog", RootElement, DotNetObjectReference.Create(this), nameof(CloseDialog));
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    [JSInvokable]
    public void CloseDialog()
    {
        // A model that carries its own cancel command has that command dispatched. Any other
        // dialog falls back to the shared close-modal command.
        if (Model is IHasCancelCommand model)
        {
            DispatcherHelper.Dispatch(model.CancelCommand, AppDispatcher);
        }
        else
        {
            DispatcherHelper.Dispatch(CloseAppModalCommand.Instance, AppDispatcher);
        }
    }

    [Inject] private IJSRuntime Runtime { get; set; }

}
