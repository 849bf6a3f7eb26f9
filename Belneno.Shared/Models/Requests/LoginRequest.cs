/*
 * Carries a username and password pair for a sign-in.
 */
namespace Belneno.Shared.Models.Requests
{
    public class LoginRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }

    }
}
