/*
 * Login response: a token, the username and a legacy auth string.
 */
namespace Belneno.Shared.Models.Results;

public class LoginResult
{
    public string AToken { get; set; }
    public string Username { get; set; }
    public string LegacyAuth { get; set; }
}
