/*
 * Signs users in and out on the client. Login posts the credentials and stores the answer. It then
 * puts the token on the shared HttpClient, writes the legacy cookie and tells the auth state
 * provider. Logout removes the stored user and the cookie and marks the provider as logged out.
 * IsAuthenticated and GetUserName read the provider's current state.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Blazored.LocalStorage;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models;
using Belneno.Web.Providers;

namespace Belneno.Web.Services;

/// <summary>
/// Signs in against the API. The answer is kept in local storage under "user" as base64 of its
/// UTF-8 JSON, the form CustomAuthStateProvider reads back.
/// </summary>
public class AuthService : IAuthService
{
	private const string UserKey = "user";
	private const string LegacyCookie = ".TSAUTH";

	private readonly HttpClient http;
	private readonly ILocalStorageService localStorage;
	private readonly CustomAuthStateProvider authStateProvider;
	private readonly ICookieService cookies;

	public AuthService(HttpClient http, ILocalStorageService localStorage, CustomAuthStateProvider authStateProvider, ICookieService cookies)
	{
		this.http = http;
		this.localStorage = localStorage;
		this.authStateProvider = authStateProvider;
		this.cookies = cookies;
	}

	/// <summary>
	/// A refused sign-in throws, with the message to show the user.
	/// </summary>
	public async Task Login(LoginModel loginModel)
	{
		var request = new LoginRequest { Username = loginModel.Username, Password = loginModel.Password };
		using var response = await http.PostAsJsonAsync("auth/login", request);
		// A failed status skips reading the body and leaves result null, so the check below
		// throws.
		var result = response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<LoginResult>() : null;
		// A missing answer, a missing token and an empty token are all treated as a refused
		// sign-in.
		if (string.IsNullOrEmpty(result?.AToken))
		{
			throw new InvalidOperationException("Inloggningen misslyckades: fel användarnamn eller lösenord.");
		}

		await localStorage.SetItemAsync(UserKey, Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(result))));
		// This changes the shared client's default headers, so every later ApiHandler request
		// carries the bearer token.
		http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", result.AToken);
		await cookies.SetCookie(LegacyCookie, result.LegacyAuth, 1, string.Empty);
		// The provider is told last, so anything reacting to the change finds the stored user, the
		// header and the cookie already in place.
		authStateProvider.MarkUserAsAuthenticated(result);
	}

	public async Task Logout()
	{
		await localStorage.RemoveItemAsync(UserKey);
		await cookies.DeleteCookie(LegacyCookie);
		authStateProvider.MarkUserAsLoggedOut();
	}

	public async Task<bool> IsAuthenticated()
	{
		var state = await authStateProvider.GetAuthenticationStateAsync();
		// When there is no identity, the user counts as signed out.
		return state.User.Identity?.IsAuthenticated ?? false;
	}

	public async Task<string> GetUserName()
	{
		var state = await authStateProvider.GetAuthenticationStateAsync();
		// When there is no identity or name, an empty string is returned.
		return state.User.Identity?.Name ?? string.Empty;
	}
}
