using Belneno.Shared.LegacyModels.Models.Price;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// The sections (supplements, attachments) of a print medium and its texts about them.
/// </summary>
public class AttachmentResult
{
    public AttachmentSection[] MediaSections { get; set; }
    public MediaTextItem[] MediaTexts { get; set; }
}

public class AttachmentSection : MediaSection
{
    /// <summary>
    /// The publishing weekdays as one text, e.g. "mån, tor".
    /// </summary>
    public string Weekdays { get; set; }
}

public class MediaTextItem
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string TextTypeName { get; set; }
}
