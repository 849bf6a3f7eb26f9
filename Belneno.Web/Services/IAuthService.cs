/*
 * Async login from a LoginModel, logout, and queries for authentication state and user name.
 */
using Belneno.Web.Models;

namespace Belneno.Web.Services;

public interface IAuthService
{
    Task Login(LoginModel loginModel);

    Task Logout();

    Task<bool> IsAuthenticated();

    Task<string> GetUserName();
}
