namespace calsalia.com.client.Components;

/// <summary>
/// The ways to sign in with another provider's account.
/// </summary>
public class SocialLoginButtons : BaseComponent
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "social-login-buttons column gap_2x " + Class);
        __builder.OpenComponent<FacebookLoginButton>(2);
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
