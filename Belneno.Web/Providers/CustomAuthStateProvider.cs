/*
 * Builds the Blazor authentication state from a login result kept in local storage under "user" as
 * base64-encoded UTF-8 JSON. The stored JWT is checked only for its exp claim, which is read by
 * decoding the token's payload segment. The injected HttpClient's default Authorization header is
 * state shared with the rest of the app: it is set when a stored token is still valid and cleared
 * on logout. MarkUserAsAuthenticated and MarkUserAsLoggedOut push a new state to subscribers
 * without touching local storage.
 */
using Blazored.LocalStorage;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Results;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Belneno.Web.Providers
{
    public class CustomAuthStateProvider : AuthenticationStateProvider
    {
        private readonly ILocalStorageService localStorage;
        private readonly HttpClient httpClient;

        /// <summary>
        /// A non-empty authentication type is what makes ClaimsIdentity.IsAuthenticated true,
        /// whereas the parameterless identities used for the anonymous states stay unauthenticated.
        /// </summary>
        private readonly string authenticationType = "Temporary initials auth type";

        public CustomAuthStateProvider(ILocalStorageService localStorageService, HttpClient httpClient)
        {
            this.localStorage = localStorageService;
            this.httpClient = httpClient;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            AuthenticationState anonymousState = new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));

            string serialized = await localStorage.GetItemAsync<string>("user");
            if (string.IsNullOrEmpty(serialized)) // Not logged in
            {
                return anonymousState;
            }

            // A value that is not valid base64 or not valid LoginResult JSON throws here instead
            // of falling back to the anonymous state.
            LoginResult user = JsonSerializer.Deserialize<LoginResult>(Encoding.UTF8.GetString(Convert.FromBase64String(serialized)));
            if (string.IsNullOrWhiteSpace(user.AToken))
            {
                return anonymousState;
            }

            // Check token expiration
            Claim expClaim = ParseClaimsFromJwt(user.AToken)
                .Where(claim => claim.Type.Equals("exp"))
                .FirstOrDefault();

            if (expClaim == null)
            {
                return anonymousState;
            }

            // exp holds whole seconds since the Unix epoch, and long.Parse throws if the claim
            // text is not an integer.
            DateTimeOffset expirationTimeUtc = DateTimeOffset.FromUnixTimeSeconds(long.Parse(expClaim.Value));
            // The comparison uses <=, so a token whose expiry equals the current time already
            // counts as expired.
            if (expirationTimeUtc.UtcDateTime <= DateTime.UtcNow)
            {
                // The stored item is not removed, so each later call decodes it again and returns
                // anonymous again.
                MarkUserAsLoggedOut();
                return anonymousState;
            }
            // A stored, unexpired token is sent with every later request, also after a reload.
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", user.AToken);
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(new Claim[]
            {
                new(ClaimTypes.Name, user.Username)
            }, authenticationType)));
        }

        /// <summary>
        /// Marks the user as authenticated.
        /// </summary>
        /// <param name="response">The login response.</param>
        public void MarkUserAsAuthenticated(LoginResult response)
        {
            // Only a name claim is built from the response, and neither local storage nor the
            // Authorization header is set here.
            Task<AuthenticationState> authState = Task.FromResult(new AuthenticationState(
                new ClaimsPrincipal(new ClaimsIdentity(new Claim[]
                {
                    new(ClaimTypes.Name, response.Username)
                }, authenticationType))));
            // Raising AuthenticationStateChanged makes components that consume the cascading state
            // re-render with this principal.
            NotifyAuthenticationStateChanged(authState);
        }

        /// <summary>
        /// Marks the user as logged out.
        /// </summary>
        public void MarkUserAsLoggedOut()
        {
            // Create unauthenticated state.
            var authState = Task.FromResult(new AuthenticationState(
                new ClaimsPrincipal(new ClaimsIdentity())));

            httpClient.DefaultRequestHeaders.Authorization = null; // Clear out HttpClient token.
            NotifyAuthenticationStateChanged(authState);
        }

        #region Private

        private IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            var claims = new List<Claim>();
            // A JWT is header.payload.signature, so index 1 is the payload, and a string without a
            // dot throws IndexOutOfRangeException.
            string token = jwt.Split('.')[1];
            // The values are deserialized as JsonElement, so ToString below yields the raw JSON
            // text: a numeric exp becomes its digits and a string claim loses its quotes.
            Dictionary<string, object> keyValuePairs = JsonSerializer.Deserialize<Dictionary<string, object>>(ParseBase64WithoutPadding(token))!;

            claims.AddRange(keyValuePairs.Select(kvp => new Claim(kvp.Key, kvp.Value.ToString())));

            return claims;
        }

        /// <summary>
        /// JWT segments use unpadded base64url, which Convert.FromBase64String rejects until the
        /// alphabet is mapped back and the padding is restored.
        /// </summary>
        private byte[] ParseBase64WithoutPadding(string base64)
        {
            // Convert base64url alphabet to base64
            base64 = base64.Replace('-', '+').Replace('_', '/');

            // Add padding
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }

            return Convert.FromBase64String(base64);
        }
        #endregion
    }
}
