using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared;

/// <summary>Partial for redirecting to login if not logged in</summary>
[Authorize]
public class RedirectToLogin : ComponentBase
{
    #region Injections
    /// <summary>NavigationManager</summary>
    [Inject] NavigationManager NavigationManager { get; set; }
    #endregion

    #region LifeCycle methods
    /// <summary>Handles redirecting to login if not logged in</summary>
    protected override void OnInitialized()
    {
        // Requests for the base address or a logout address go to the root without a returnUrl, so
        // logging back in does not return to the logout page.
        if (NavigationManager.Uri.Equals(NavigationManager.BaseUri)
            || NavigationManager.Uri.EndsWith("logout"))
        {
            NavigationManager.NavigateTo("/");
        }
        else
        {
            // The current address is escaped so its own query string survives as a single
            // returnUrl value.
            NavigationManager.NavigateTo("/?returnUrl=" + Uri.EscapeDataString(NavigationManager.Uri));
        }
    }
    #endregion
}
