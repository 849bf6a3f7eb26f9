// Stand-in for the Belneno backend REST API, which can't be had here.
// Sign-in: checks the posted credentials against data/users.json and answers a token.
using System.Security.Cryptography;

namespace BelnenoApi.Routes;

public record LoginRequest(string? Username, string? Password);

/// <summary>Shape of Belneno.Shared's LoginResult.</summary>
public record LoginResult(string AToken, string Username, string LegacyAuth);

public static class LoginRoutes
{
    public static void MapLoginRoutes(this IEndpointRouteBuilder app)
    {
        app.MapPost("auth/login", (LoginRequest? request, DataStore data, Tokens tokens) =>
        {
            User? user = data.Users().FirstOrDefault(u =>
                string.Equals(u.Username, request?.Username, StringComparison.OrdinalIgnoreCase));
            if (user is null || string.IsNullOrEmpty(request?.Password) || request.Password != user.Password)
            {
                return Results.Unauthorized();
            }

            // The legacy print service's ticket: opaque to the client, so a fresh random value.
            string legacyAuth = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            return Results.Ok(new LoginResult(tokens.Issue(user.Username), user.Username, legacyAuth));
        });
    }
}
