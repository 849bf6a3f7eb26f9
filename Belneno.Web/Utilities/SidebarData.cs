/*
 * Builds the sidebar's filter sections as plain data. Each section carries its type and its items.
 * The numbered sections take their keys and column placement from Codes, while the region items
 * also carry a code, a name and a drawing path.
 */
using Belneno.Shared.Enums;
using Belneno.Web.Models;

namespace Belneno.Web.Utilities;

/// <summary>
/// The sections and filter keys the sidebar offers; the labels come from the localizer.
/// </summary>
public static class SidebarData
{
    /// <summary>
    /// Each call builds a new tree, so a caller that changes its result does not affect what the
    /// next call returns.
    /// </summary>
    public static BaseSideFilter SidebarFilterOptions() => new()
    {
        TypeSection = new() { Type = BaseSideFilterSectionTypes.Type, FilterItems = Array.Empty<BaseSideFilterItem>() },
        // p01–p08 in the left column, p09–p16 in the right.
        PlatformSection = new() { Type = BaseSideFilterSectionTypes.Platform, FilterItems = Codes("p", 16, i => i <= 8) },
        CategorySection = new() { Type = BaseSideFilterSectionTypes.Category, FilterItems = Codes("c", 39, i => i <= 20) },
        IndexSection = new()
        {
            Type = BaseSideFilterSectionTypes.Index,
            FilterItems = new[] { new BaseSideFilterItem { Key = "poddindex" }, new BaseSideFilterItem { Key = "radio" } }
        },
        GenderAgeSections = new()
        {
            Type = BaseSideFilterSectionTypes.GenderAge,
            GenderSection = new() { Type = BaseSideFilterSectionTypes.Gender, FilterItems = Codes("g", 2, _ => true) },
            // Two ages a column: left (true), middle (null), right (false).
            AgeSection = new() { Type = BaseSideFilterSectionTypes.Age, FilterItems = Codes("a", 6, i => i <= 2 ? true : i <= 4 ? null : false) }
        },
        RegionSection = new()
        {
            Type = BaseSideFilterSectionTypes.Region,
            FilterItems = new[]
            {
                new RegionData { Key = "r01", Code = "01", Name = "Stockholm", Path = "M 250,300 L 330,280 L 360,330 L 300,380 L 240,350 Z" },
                new RegionData { Key = "r02", Code = "02", Name = "Västra Götaland", Path = "M 20,360 L 120,330 L 150,400 L 90,470 L 10,440 Z" },
                new RegionData { Key = "r03", Code = "03", Name = "Övriga Sverige", Path = "M 120,210 L 240,210 L 250,300 L 240,350 L 300,380 L 200,480 L 90,470 L 150,400 L 120,330 Z" }
            }
        }
    };

    /// <summary>
    /// Numbers items from 1 to count and pads each number to two digits. For example, Codes("c",
    /// 39, i =&gt; i &lt;= 20) gives c01 to c20 with IsLeftColumn true and c21 to c39 with false. A
    /// count above 99 would give three-digit keys such as c100.
    /// </summary>
    private static BaseSideFilterItem[] Codes(string prefix, int count, Func<int, bool?> isLeftColumn) =>
        Enumerable.Range(1, count).Select(i => new BaseSideFilterItem { Key = $"{prefix}{i:00}", IsLeftColumn = isLeftColumn(i) }).ToArray();
}
