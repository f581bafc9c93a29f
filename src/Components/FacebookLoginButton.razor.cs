/*
 * Renders a Facebook sign-in button and wires it to script once it is on the page. After the first
 * render, it passes a .NET object reference, the callback name, the button's element id, the app
 * id and the current language's abbreviation to a setup function in script. The script later calls
 * FacebookLogin, which either shows an error toast or dispatches a login to the app. Dispose
 * releases the reference, so script can no longer reach this instance.
 */
using calsalia.com.client;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace calsalia.com.client.Components
{
    public class FacebookLoginButton : BaseComponent, IDisposable
    {
        private const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";

        private DotNetObjectReference<FacebookLoginButton> _reference;

        [CascadingParameter]
        public App App { get; set; }

        [Inject]
        private IStringLocalizer<CommonResources> Loc { get; set; }

        [Inject]
        private IJSRuntime Runtime { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "button");
            // This id is also passed to the setup call as a string, so the two must be changed
            // together.
            __builder.AddAttribute(1, "id", "facebookLogin");
            __builder.AddAttribute(2, "tabindex", "0");
            __builder.AddAttribute(3, "role", "button");
            __builder.AddAttribute(4, "class", "social-login-button shadow-removeable");
            __builder.AddMarkupContent(5, "<div class=\"social-login-button__back\"></div>");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "social-login-button__content");
            __builder.AddMarkupContent(8, "<div class=\"social-login-button__logo\"><img src=\"images/facebook.svg\" alt=\"Facebook\"></div>");
            __builder.OpenElement(9, "span");
            __builder.AddAttribute(10, "class", "social-login-button__title");
            __builder.AddContent(11, (string)Loc["Sign in with Facebook"]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Setup runs only on the first render; later renders skip it, so no second reference
            // is created.
            if (firstRender)
            {
                // App comes from a cascading parameter and must be present, since its Language is
                // read here.
                var abbreviation = LanguageHelper.GetLanguageAbbreviation(App.Language);

                // Script can call FacebookLogin until the button leaves the page and the reference
                // is disposed.
                _reference = DotNetObjectReference.Create(this);
                await Runtime.InvokeVoidAsync("calsalia.facebookLoginSetup",
                    _reference, nameof(FacebookLogin), "facebookLogin",
                    FacebookAppId, abbreviation);
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// If the component is disposed before the first render's setup has run, _reference is
        /// still null and the null-conditional call does nothing.
        /// </summary>
        public void Dispose() => _reference?.Dispose();

        /// <summary>
        /// Invoked from script by the name that OnAfterRenderAsync passes with nameof, so a rename
        /// carries over.
        /// </summary>
        [JSInvokable]
        public void FacebookLogin(string signedRequest, string email)
        {
            // A null, empty or whitespace email never reaches the login; the user gets an error
            // toast instead, while signedRequest is forwarded unchanged.
            if (Strings.IsNullOrWhitespace(email))
            {
                DispatchCommand(app => app.AddErrorToast("We have't received your email. Please, try another provider"));
            }
            else
            {
                DispatchCommand(app => app.LoginWithFacebook(signedRequest, email));
            }

        }
    }
}
