/*
 * Groups of additions for a print ad, plus related texts. Each AdditionGroup ties an addition
 * type, colour type, position, format and price variant to an array of Addition entries and
 * optional min and max counts. Each Addition carries volume bounds and fixed and moving amounts,
 * each amount with its own Unit.
 */
using Belneno.Shared.Models.Results;
using Belneno.Shared.LegacyModels.Models.Common;
using Belneno.Shared.LegacyModels.Models.Technical;

namespace Belneno.Shared.Models.Results;

public class PrintAdAdditionResult
{
    public AdditionGroup[] AdditionGroups { get; set; }
    public PrintAdAdditionMediaText[] MediaTexts { get; set; }
}

public class AdditionGroup
{
    public AdditionType AdditionType { get; set; }
    public ColorType ColorType { get; set; }
    public PrintAdAdditionMediaPosition MediaPosition { get; set; }
    public PrintAdAdditionMediaFormat MediaFormat { get; set; }
    public PrintAdAdditionPriceVariant PriceVariant { get; set; }
    public Addition[] Additions { get; set; }
    /// <summary>
    /// Both limits are nullable, so a group may omit either one.
    /// </summary>
    public int? MinAddition { get; set; }
    public int? MaxAddition { get; set; }
    public string Text { get; set; }
}

public class AdditionType
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Updated { get; set; }
    public int UpdatedBy { get; set; }
    public string Code { get; set; }
}

public class PrintAdAdditionMediaFormat
{
    public int Id { get; set; }
    public string ShortName { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

public class PrintAdAdditionMediaPosition
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

public class PrintAdAdditionPriceVariant
{
    public int Id { get; set; }
    /// <summary>
    /// Name is typed object, unlike the string Name on the other lookup classes, so callers must
    /// check its runtime type before treating it as text.
    /// </summary>
    public object Name { get; set; }
    /// <summary>
    /// Serial is a non-nullable int here, whereas the position and format Serial values are
    /// nullable.
    /// </summary>
    public int Serial { get; set; }
}

public class Addition
{
    /// <summary>
    /// Either volume bound may be null.
    /// </summary>
    public int? MinVolume { get; set; }
    public int? MaxVolume { get; set; }
    /// <summary>
    /// Fixed and Moving are nullable floats, each paired with its own Unit, so an entry can carry
    /// one amount, both or neither.
    /// </summary>
    public float? Fixed { get; set; }
    public Unit FixedUnit { get; set; }
    public float? Moving { get; set; }
    public Unit MovingUnit { get; set; }
    public string Brief { get; set; }
}

/// <summary>
/// Same id/text/type-name shape as the media text classes in the discount, information and price
/// results, but a distinct type.
/// </summary>
public class PrintAdAdditionMediaText
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string TextTypeName { get; set; }
}
