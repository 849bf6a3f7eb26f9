/*
 * Podcast result shapes: networks, news, periods, podcasts, suppliers, and one row type for
 * tab-delimited data. PodTargetRowResult is mapped by FileHelpers. Members marked FieldHidden are
 * skipped, and the rest are double-quoted columns in declaration order.
 */
using System;
using FileHelpers;

namespace Belneno.Shared.Models.Results;

public class PodNetworkResult
{
    public Guid NetworkId { get; set; }
    public string NetworkName { get; set; }
    public string Website { get; set; }
    public string Description { get; set; }
}

public class PodNewsResult
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Summary { get; set; }
    public string HtmlText { get; set; }
    public string Author { get; set; }
    /// <summary>
    /// PublishedOn is a DateTime, unlike the string dates used elsewhere in the results.
    /// </summary>
    public DateTime PublishedOn { get; set; }
}

/// <summary>
/// A year and week number pair.
/// </summary>
public class PodPeriodResult
{
    public int Year { get; set; }
    public int Week { get; set; }
}

public class PodResult
{
    public string RssFeedXml { get; set; }
    public string RssFeedUrl { get; set; }
    public string PodcastName { get; set; }
    public Guid SupplierId { get; set; }
    public string SupplierName { get; set; }
    public Guid? NetworkId { get; set; }
    public string NetworkName { get; set; }
    public string Genre { get; set; }
}

public class PodSupplierResult
{
    public Guid SupplierId { get; set; }
    public string SupplierName { get; set; }
    public string Website { get; set; }
    public string Description { get; set; }
}

/// <summary>
/// With hidden members left out, the columns are ExternalPodcastId, Year, Week, SupplierName,
/// NetworkName, PodcastName, Reach, Streams and PodcastFrequency. Reordering or unhiding a member
/// changes the delimited layout.
/// </summary>
[DelimitedRecord("\t")]
public class PodTargetRowResult
{
    [FieldQuoted('"')]
    public int ExternalPodcastId { get; set; }
    /// <summary>
    /// Hidden members stay on the object for in-memory use but do not appear in the delimited text.
    /// </summary>
    [FieldHidden]
    public int Index { get; set; }
    [FieldQuoted('"')]
    public int Year { get; set; }
    [FieldQuoted('"')]
    public int Week { get; set; }
    [FieldHidden]
    public bool IsCommercial { get; set; }
    [FieldHidden]
    public Guid SupplierId { get; set; }
    [FieldQuoted('"')]
    public string SupplierName { get; set; }
    /// <summary>
    /// Nullable as in PodResult, so a row may have no network id.
    /// </summary>
    [FieldHidden]
    public Guid? NetworkId { get; set; }
    [FieldQuoted('"')]
    public string NetworkName { get; set; }
    [FieldHidden]
    public Guid PodcastId { get; set; }
    [FieldQuoted('"')]
    public string PodcastName { get; set; }
    [FieldQuoted('"')]
    public long Reach { get; set; }
    /// <summary>
    /// The percentages are decimals kept only in memory; the delimited text carries the raw Reach
    /// and Streams counts.
    /// </summary>
    [FieldHidden]
    public decimal ReachPercentage { get; set; }
    [FieldQuoted('"')]
    public long Streams { get; set; }
    [FieldHidden]
    public decimal StreamsPercentage { get; set; }
    /// <summary>
    /// Nullable short, so the row can carry no frequency value.
    /// </summary>
    [FieldQuoted('"')]
    public short? PodcastFrequency { get; set; }
}
