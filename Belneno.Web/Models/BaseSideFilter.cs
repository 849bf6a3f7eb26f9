/*
 * Data shapes for a side filter, with one object holding typed sections. Each section pairs a
 * section type with a sequence of items. The gender and age sections are grouped under a shared
 * section that has its own type. Every section derives QueryParam from its Type through
 * ToLoweredString, so changing an enum value changes that key.
 */
using Belneno.Shared.Enums;
using Belneno.Web.Extensions;

namespace Belneno.Web.Models;

public class BaseSideFilter
{
    public BaseSideFilterSection<BaseSideFilterItem> TypeSection { get; set; } = null!;
    public BaseSideFilterSection<BaseSideFilterItem> PlatformSection { get; set; } = null!;
    public BaseSideFilterSection<BaseSideFilterItem> CategorySection { get; set; } = null!;
    public BaseSideFilterSection<BaseSideFilterItem> IndexSection { get; set; } = null!;
    public SharedSideFilterSection GenderAgeSections { get; set; } = null!;
    public BaseSideFilterSection<RegionData> RegionSection { get; set; } = null!;
}

public class BaseSideFilterSection<T>
{
    public BaseSideFilterSectionTypes Type { get; set; }
    public string QueryParam => Type.ToLoweredString();
    public IEnumerable<T> FilterItems { get; set; } = null!;
}

public class SharedSideFilterSection
{
    public BaseSideFilterSectionTypes Type { get; set; }
    public string QueryParam => Type.ToLoweredString();
    public BaseSideFilterSection<BaseSideFilterItem> GenderSection { get; set; } = null!;
    public BaseSideFilterSection<BaseSideFilterItem> AgeSection { get; set; } = null!;
}

public class BaseSideFilterItem
{
    public string Key { get; set; } = null!;
    /// <summary>
    /// Nullable, but it starts as false, so null appears only when something sets it explicitly.
    /// </summary>
    public bool? IsLeftColumn { get; set; } = false;
}
