/*
 * Extends the menu result with base and media details. Three read-only properties derive display
 * values from the stored fields.
 */
namespace Belneno.Shared.Models.Results;

public class OverviewMenuDetailedResult : OverviewMenuResult
{
    public int BaseId { get; set; }
    public string BaseName { get; set; }
    /// <summary>
    /// BaseName must be non-null when this is read; for example "Foo (varumärke)" becomes "Foo".
    /// </summary>
    public string FormattedBaseName => BaseName.Replace("(varumärke)", string.Empty).Trim();
    public string BaseCode { get; set; }
    public int MediaId { get; set; }
    public string MediaName { get; set; }
    public string MediaCode { get; set; }
    /// <summary>
    /// Null when MediaCode is null or empty; otherwise the cleaned base name followed by the code,
    /// so it also needs BaseName set.
    /// </summary>
    public string FormattedMediaCode => !string.IsNullOrEmpty(MediaCode) ? $"{FormattedBaseName} - kod: {MediaCode}" : null;
    public string ImageSrc { get; set; }
    /// <summary>
    /// A BaseId of 0 yields null; otherwise a logo address is built from BaseId alone, and ImageSrc
    /// is not used.
    /// </summary>
    public string FormattedImageSrc => BaseId != 0 ? $"https://api.mediadata.example/Api/Pictures/MediaLogotype?mediaId={BaseId}&usefallback=true" : null;
    public string ImageAlt { get; set; }
    public MenuItem[] MenuItems { get; set; }
}
