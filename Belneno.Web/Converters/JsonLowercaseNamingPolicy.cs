/*
 * Renames JSON members to invariant lower case, so FirstName becomes firstname.
 */
using System.Text.Json;

namespace Belneno.Web.Converters;

public class JsonLowercaseNamingPolicy : JsonNamingPolicy
{
    public override string ConvertName(string name) => name.ToLowerInvariant();
}
