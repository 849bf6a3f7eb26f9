// Stand-in for the Belneno backend REST API, which can't be had here.
// Sums a medium's reach cells over the target group the request names.

namespace BelnenoApi;

/// <summary>
/// The target group of a request: the gender, age and region codes from the query
/// (comma-separated or repeated, e.g. gender=g01&amp;age=a01,a02). A dimension left out means all of it.
/// </summary>
public class TargetFilter
{
    private readonly HashSet<string> genders;
    private readonly Dictionary<string, double> regionShares;
    private readonly int[] ageIndexes;

    public TargetFilter(IQueryCollection query, Targets targets)
    {
        genders = Codes(query, "gender");
        // A region counts in full; a municipality counts as its share of its region's cells.
        regionShares = Codes(query, "region")
            .Select(code => targets.Municipalities?.FirstOrDefault(m => m.Code.Equals(code, StringComparison.OrdinalIgnoreCase))
                is { } m ? (Region: m.Region, Share: m.Share) : (Region: code, Share: 1.0))
            .GroupBy(x => x.Region, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => Math.Min(1, g.Sum(x => x.Share)), StringComparer.OrdinalIgnoreCase);
        HashSet<string> ages = Codes(query, "age");
        ageIndexes = Enumerable.Range(0, targets.Ages.Length)
            .Where(i => ages.Count == 0 || ages.Contains(targets.Ages[i].Code))
            .ToArray();
    }

    public int[] AgeIndexes => ageIndexes;

    public long Week(Medium medium) => Sum(medium.Reach.Select(cell => (cell.Gender, cell.Region, cell.Week)));

    public long Day(Medium medium) => Sum(medium.Reach.Select(cell => (cell.Gender, cell.Region, cell.Day)));

    public long Population(IEnumerable<PopulationCell> cells) => Sum(cells.Select(cell => (cell.Gender, cell.Region, cell.Ages)));

    public bool Includes(string gender, string region) =>
        (genders.Count == 0 || genders.Contains(gender)) && (regionShares.Count == 0 || regionShares.ContainsKey(region));

    /// <summary>The part of a region's cells that the target group takes: 1 unless municipalities were chosen.</summary>
    public double Share(string region) => regionShares.GetValueOrDefault(region, 1);

    private long Sum(IEnumerable<(string Gender, string Region, long[] Figures)> cells) => (long)Math.Round(cells
        .Where(cell => Includes(cell.Gender, cell.Region))
        .Sum(cell => Share(cell.Region) * ageIndexes.Sum(i => cell.Figures[i])));

    private static HashSet<string> Codes(IQueryCollection query, string key) => query[key]
        .SelectMany(value => (value ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        .ToHashSet(StringComparer.OrdinalIgnoreCase);
}
