/*
 * View models for the podcast index pages: a podcast, its supplier, its network and the news
 * lists. The supplier and network models extend API result types and add the same chart pair, week
 * and year lists, and a website link. PodChartVM's Any properties let a view skip an empty chart.
 * Nullable annotations are off for this file, so its reference properties can hold null without
 * compiler warnings.
 */
#nullable disable
using Belneno.Shared.Models;
using Belneno.Shared.Models.Results;

namespace Belneno.Web.Models.ViewModels;

/// <summary>
/// The podcast page: names from the API, the rest read from the podcast's RSS feed.
/// </summary>
public class PodVM
{
    public string PodcastName { get; set; }
    public Guid SupplierId { get; set; }
    public string SupplierName { get; set; }
    public Guid? NetworkId { get; set; }
    public string NetworkName { get; set; }
    public string Genre { get; set; }
    public string Description { get; set; }
    public string CoverSrc { get; set; }
    public string Website { get; set; }
    public int StartYear { get; set; }
    public int StartWeek { get; set; }
    public int UpdateYear { get; set; }
    public int UpdateWeek { get; set; }
    public List<EpisodeTableRow> EpisodeTableRows { get; set; } = new();
    public PodChartVM PodChartVM { get; set; } = new();
    public List<int> Weeks { get; set; } = new();
    public List<int> Years { get; set; } = new();
    /// <summary>
    /// The path has no leading slash, so the browser resolves it against the document's base
    /// address.
    /// </summary>
    public string SupplierHref => $"poddindex/supplier/{SupplierId}";
    /// <summary>
    /// With no NetworkId the interpolation leaves an empty last segment, "poddindex/network/".
    /// </summary>
    public string NetworkHref => $"poddindex/network/{NetworkId}";
}

public class EpisodeTableRow
{
    public string Title { get; set; }
    public string Date { get; set; }
    public string Length { get; set; }
    public string ThumbnailSrc { get; set; }
}

/// <summary>
/// The reach and stream charts of a podcast, supplier or network page.
/// </summary>
public class PodChartVM
{
    public LineChartData<long> ReachChart { get; set; }
    public LineChartData<long> StreamChart { get; set; }
    /// <summary>
    /// Both sources are fixed text and do not depend on which chart data was loaded.
    /// </summary>
    public string ReachChartSource => "Källa: Poddindex";
    public string StreamChartSource => "Källa: Poddindex";
    /// <summary>
    /// A null chart or null Datapoints gives false through the ?? fallback, as an empty list does.
    /// </summary>
    public bool AnyReachChartDatapoints => ReachChart?.Datapoints?.Any() ?? false;
    public bool AnyStreamChartDatapoints => StreamChart?.Datapoints?.Any() ?? false;
}

public class PodSupplierVM : PodSupplierResult
{
    public PodChartVM PodChartVM { get; set; } = new();
    public List<int> Weeks { get; set; } = new();
    public List<int> Years { get; set; } = new();
    public string WebsiteHref => "https://" + Website;
}

public class PodNetworkVM : PodNetworkResult
{
    public PagedResult<PodTargetRow> PagedTargetRows { get; set; }
    public PodChartVM PodChartVM { get; set; } = new();
    public List<int> Weeks { get; set; } = new();
    public List<int> Years { get; set; } = new();
    public string WebsiteHref => "https://" + Website;
}

public class PodNewsVM
{
    public PagedResult<PodNewsModel> PodNewsPaged { get; set; }
    public List<ReachChartCard> ReachChartCards { get; set; }
}

public class PodNewsSingleVM
{
    public PodNewsModel PodNewsModel { get; set; }
    public PagedResult<PodNewsModel> PodNewsPaged { get; set; }
}
