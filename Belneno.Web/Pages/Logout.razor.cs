/*
 * Signs the user out through the injected auth service when this authorized /logout component
 * initializes, then sends the browser to the site root.
 */
using System.Threading.Tasks;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Pages
{
    [Authorize]
    [Route("/logout")]
    public class Logout : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IAuthService AuthService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await AuthService.Logout();
            // Runs only after the awaited logout finishes; the two false arguments neither force a
            // full page reload nor replace the current history entry.
            NavigationManager.NavigateTo("/", false, false);
        }
    }
}
