/*
 * Discounts for a print ad, plus related texts. A Discount mixes flat name/code strings for its
 * type and value unit with a Unit object for its amount. It keeps its value, insertion and period
 * bounds as nullable ints.
 */
using Belneno.Shared.Models.Results;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.Models.Results;

public class PrintAdDiscountResult
{
    public Discount[] Discounts { get; set; }
    public PrintAdDiscountMediaText[] MediaTexts { get; set; }
}

public class Discount
{
    public string DiscountTypeName { get; set; }
    public string DiscountTypeCode { get; set; }
    public PrintAdDiscountMediaPosition MediaPosition { get; set; }
    /// <summary>
    /// MinValue, MaxValue and MinInsertions are independent nullable bounds; any of them may be
    /// absent.
    /// </summary>
    public int? MinValue { get; set; }
    public int? MinInsertions { get; set; }
    public int? MaxValue { get; set; }
    public string ValueUnitName { get; set; }
    public string ValueUnitCode { get; set; }
    /// <summary>
    /// Amount is a nullable decimal measured in AmountUnit, unlike the float amounts in Addition.
    /// </summary>
    public decimal? Amount { get; set; }
    public Unit AmountUnit { get; set; }
    public int? MaxPeriod { get; set; }
    public string MaxPeriodUnitName { get; set; }
    /// <summary>
    /// FromInsertion and ToInsertion give an insertion range; either end may be null.
    /// </summary>
    public int? FromInsertion { get; set; }
    public int? ToInsertion { get; set; }
    public string Brief { get; set; }
    public string Text { get; set; }
    /// <summary>
    /// Serial is nullable here, as on PrintAdDiscountMediaPosition.
    /// </summary>
    public int? Serial { get; set; }
}

public class PrintAdDiscountMediaPosition
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int? Serial { get; set; }
}

public class PrintAdDiscountMediaText
{
    public int Id { get; set; }
    public string Text { get; set; }
    public string TextTypeName { get; set; }
}
