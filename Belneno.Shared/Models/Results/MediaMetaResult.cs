/*
 * Display-ready media name and media type, both plain strings.
 */
namespace Belneno.Shared.Models.Results;

public class MediaMetaResult
{
    public string FriendlyMediaName { get; set; }
    public string FriendlyMediaType { get; set; }
}
