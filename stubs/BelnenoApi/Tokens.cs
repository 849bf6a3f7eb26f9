// Stand-in for the Belneno backend REST API, which can't be had here.
// Issues JWT-shaped tokens signed with HMAC-SHA256 under a key made at startup, and checks them.
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace BelnenoApi;

public class Tokens
{
    private static readonly TimeSpan Lifetime = TimeSpan.FromHours(1);

    private readonly byte[] key = RandomNumberGenerator.GetBytes(32);

    public string Issue(string username)
    {
        long exp = DateTimeOffset.UtcNow.Add(Lifetime).ToUnixTimeSeconds();
        string header = Encode(new { alg = "HS256", typ = "JWT" });
        string payload = Encode(new { name = username, exp });
        return $"{header}.{payload}.{Sign($"{header}.{payload}")}";
    }

    /// <summary>True for "Bearer {token}" with a token this instance signed and that has not expired.</summary>
    public bool IsValid(string? authorization)
    {
        const string scheme = "Bearer ";
        if (authorization is null || !authorization.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        string[] parts = authorization[scheme.Length..].Trim().Split('.');
        if (parts.Length != 3 || !CryptographicOperations.FixedTimeEquals(
                Encoding.ASCII.GetBytes(Sign($"{parts[0]}.{parts[1]}")), Encoding.ASCII.GetBytes(parts[2])))
        {
            return false;
        }

        using JsonDocument payload = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1]));
        return payload.RootElement.GetProperty("exp").GetInt64() > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>Endpoint filter for the data routes: 401 without a valid token.</summary>
    public async ValueTask<object?> Require(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
    {
        return IsValid(context.HttpContext.Request.Headers.Authorization)
            ? await next(context)
            : Results.Unauthorized();
    }

    private string Sign(string content) =>
        Base64Url.EncodeToString(HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(content)));

    private static string Encode(object value) =>
        Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(value));
}
