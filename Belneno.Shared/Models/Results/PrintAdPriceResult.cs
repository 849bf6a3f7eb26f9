/*
 * Print ad prices together with the lookup tables they refer to. Each PrintAdPrice holds nullable
 * ids for position, format, section and price variant. These ids can be matched against the Id
 * fields in the sibling arrays of the same result.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Shared.Models.Results;

public class PrintAdPriceResult
{
    public string GroupingCode { get; set; }
    public PrintAdPrice[] Prices { get; set; }
    public PrintAdPriceMediaSection[] MediaSections { get; set; }
    public PrintAdPriceMediaPosition[] MediaPositions { get; set; }
    public PrintAdPriceMediaFormat[] MediaFormats { get; set; }
    public PrintAdPricePriceVariant[] PriceVariants { get; set; }
    public PrintAdPriceMediaText[] MediaTexts { get; set; }
}

public class PrintAdPrice
{
    public int Id { get; set; }
    public string Text { get; set; }
    /// <summary>
    /// Insertions and Colors are nullable counts; Weekdays is a string, not a set of days.
    /// </summary>
    public int? Insertions { get; set; }
    public string Weekdays { get; set; }
    /// <summary>
    /// Amount is a nullable decimal whose unit is given only by name, unlike Discount's Unit
    /// object.
    /// </summary>
    public decimal? Amount { get; set; }
    public string AmountUnitName { get; set; }
    public int? Colors { get; set; }
    /// <summary>
    /// Each id is nullable; for example, MediaFormatId 3 matches the MediaFormats entry whose Id is
    /// 3, and null names no format.
    /// </summary>
    public int? MediaPositionId { get; set; }
    public int? MediaFormatId { get; set; }
    public int? MediaSectionId { get; set; }
    public int? PriceVariantId { get; set; }
}

/// <summary>
/// The four lookup types share an Id, a Name and a nullable Serial; the format type adds ShortName.
/// </summary>
public class PrintAdPriceMediaSection
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

public class PrintAdPriceMediaPosition
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

public class PrintAdPriceMediaFormat
{
    public int Id { get; set; }
    public string ShortName { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

public class PrintAdPricePriceVariant
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

/// <summary>
/// Same id/text/type-name shape as the other print ad media texts.
/// </summary>
public class PrintAdPriceMediaText
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string TextTypeName { get; set; }
}
