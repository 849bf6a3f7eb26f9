namespace Belneno.Shared.Models.Results;

/// <summary>
/// Household coverage of a print medium by region. The figures come as text, as the API gives them.
/// </summary>
public class CoverageResult : MediaBase
{
    public CoverageItem[] CoverageItems { get; set; }
}

public class CoverageItem
{
    public int MediaId { get; set; }
    public string MediaName { get; set; }
    public string Period { get; set; }
    public string RegionName { get; set; }
    public string RegionPopulation { get; set; }
    public string RegionHouseholds { get; set; }
    public string CirculationName { get; set; }
    public string Circulation { get; set; }
    public string Coverage { get; set; }
    public string Reach { get; set; }
    public string ReachPct { get; set; }
}
