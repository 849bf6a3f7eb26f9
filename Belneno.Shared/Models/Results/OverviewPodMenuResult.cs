/*
 * Base media entry for a pod menu; the logo address is computed from BaseId and is null when
 * BaseId is 0.
 */
namespace Belneno.Shared.Models.Results;

public class OverviewPodMenuResult
{
    public int BaseId { get; set; }
    public string BaseName { get; set; }
    public string BaseCode { get; set; }
    public string ImageSrc { get; set; }
    public string FormattedImageSrc => BaseId != 0 ? $"https://api.mediadata.example/Api/Pictures/MediaLogotype?mediaId={BaseId}&usefallback=true" : null;
}
