/*
 * Print ad overview: a media type id, messages, references and price lists.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Shared.Models.Results;

public class PrintAdOverviewResult
{
    public int MediaTypeId { get; set; }
    public string[] Messages { get; set; }
    public ReferenceModel[] References { get; set; }
    public PrintAdOptionResultPriceList[] PriceLists { get; set; }
}

/// <summary>
/// Price list record; its validity dates are strings, and AdvertisingTabs is kept as an int next to
/// its raw string form.
/// </summary>
public class PrintAdOptionResultPriceList
{
    public int Id { get; set; }
    public string ValidFrom { get; set; }
    public string ValidTo { get; set; }
    public int MediaId { get; set; }
    public int AdvertisingTabs { get; set; }
    public string AdvertisingTabsRaw { get; set; }
}

/// <summary>
/// Reference entry: a link address, its text, an image address and a message.
/// </summary>
public class ReferenceModel
{
    public string Url { get; set; }
    public string UrlText { get; set; }
    public string UrlImageUrl { get; set; }
    public string Message { get; set; }
}
