// The functions that the C# code calls through JS interop.
window.calsalia = {
    // Reports the browser to the root, then the window's width on every resize.
    setupRoot: function (dotnetReference, methodName) {
        window.addEventListener("resize", function () {
            dotnetReference.invokeMethodAsync(methodName, window.innerWidth);
        });
        return { userAgent: navigator.userAgent, width: window.innerWidth };
    },

    // The body carries the page type as its class.
    setBodyPageClass: function (pageType) {
        document.body.className = pageType;
    },

    // A new history entry for an address of the same page. It goes through Blazor, so that the
    // app's NavigationManager knows the address; the page stays as it is.
    navigateToState: function (url) {
        Blazor.navigateTo(url);
    },

    containsElementId: function (id) {
        return document.getElementById(id) !== null;
    },

    scrollToElementById: function (id) {
        document.getElementById(id).scrollIntoView();
    },

    copyToClipboard: function (text) {
        return navigator.clipboard.writeText(text);
    },

    // Escape, or a click outside the dialog's container, asks the dialog to close.
    setupAppDialog: function (root, dotnetReference, methodName) {
        var onKeyDown = function (e) {
            if (!document.body.contains(root)) {
                document.removeEventListener("keydown", onKeyDown);
            } else if (e.key === "Escape") {
                dotnetReference.invokeMethodAsync(methodName);
            }
        };
        document.addEventListener("keydown", onKeyDown);
        root.addEventListener("click", function (e) {
            if (e.target === root) {
                dotnetReference.invokeMethodAsync(methodName);
            }
        });
    },

    // Stand-in for the Facebook SDK, a sign-in service that cannot be had here: a click on the
    // button asks for an e-mail and calls back with a made-up signed request.
    facebookLoginSetup: function (dotnetReference, methodName, elementId, appId, language) {
        document.getElementById(elementId).addEventListener("click", function () {
            var email = window.prompt("Facebook (stand-in): your e-mail") || "";
            dotnetReference.invokeMethodAsync(methodName, "stand-in." + btoa(appId + ":" + email), email);
        });
    },

    // Stand-in for the live chat service, which cannot be had here: it opens nothing.
    openIntercom: function () {
    }
};
