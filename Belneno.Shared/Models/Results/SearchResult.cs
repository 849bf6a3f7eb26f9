/*
 * Search output combining target reach headers, target tables with their sources and year/week, a
 * demographic table by region, population totals and a gender/age breakdown.
 */
using System.Collections.Generic;
using Belneno.Shared.Enums;

namespace Belneno.Shared.Models.Results;

public class SearchResult
{
    public TargetReachHeader[] TargetReachHeaders { get; set; }
    /// <summary>
    /// Year and week are strings here, unlike the int pair in PodPeriodResult.
    /// </summary>
    public string TargetSourceYear { get; set; }
    public string TargetSourceWeek { get; set; }
    public IList<string> TargetSources { get; set; }
    public IList<TargetTableResult> TargetTables { get; set; }
    public DemographicTableResult DemographicTable { get; set; }
    public int DemographicPopulationSum { get; set; }
    public string DemographicPopulationSource { get; set; }
    /// <summary>
    /// WomenSum and MenSum are separate ints; nothing here ties them to DemographicPopulationSum.
    /// </summary>
    public int WomenSum { get; set; }
    public int MenSum { get; set; }
    public IList<GenderAgePopulationResult> GenderAgePopulations { get; set; }
}

public class TargetReachHeader
{
    public string Title { get; set; }
    public string Tooltip { get; set; }
    /// <summary>
    /// A plain flag carried with each header's title and tooltip.
    /// </summary>
    public bool Blurred { get; set; }
}

public class GenderAgePopulationResult
{
    /// <summary>
    /// GenderType is an enum while Age is a string, so age values can be labels rather than
    /// numbers.
    /// </summary>
    public GenderTypes GenderType { get; set; }
    public string Age { get; set; }
    public int Population { get; set; }
}

/// <summary>
/// Regional rows plus one source string for each of the four figures a row carries.
/// </summary>
public class DemographicTableResult
{
    public IList<DemographicTableRowResult> DemographicTableRows { get; set; }
    public string PopulationSource { get; set; }
    public string Population1680Source { get; set; }
    public string HouseholdSource { get; set; }
    public string AverageIncomeSource { get; set; }
}

/// <summary>
/// Each row holds integer figures for a single region name.
/// </summary>
public class DemographicTableRowResult
{
    public string Region { get; set; }
    public int Population { get; set; }
    public int Population1680 { get; set; }
    public int Households { get; set; }
    public int AverageIncome { get; set; }
}
