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
    private readonly HashSet<string> regions;
    private readonly int[] ageIndexes;

    public TargetFilter(IQueryCollection query, Targets targets)
    {
        genders = Codes(query, "gender");
        regions = Codes(query, "region");
        HashSet<string> ages = Codes(query, "age");
        ageIndexes = Enumerable.Range(0, targets.Ages.Length)
            .Where(i => ages.Count == 0 || ages.Contains(targets.Ages[i].Code))
            .ToArray();
    }

    public long Week(Medium medium) => Sum(medium, cell => cell.Week);

    public long Day(Medium medium) => Sum(medium, cell => cell.Day);

    private long Sum(Medium medium, Func<ReachCell, long[]> figures) => medium.Reach
        .Where(cell => genders.Count == 0 || genders.Contains(cell.Gender))
        .Where(cell => regions.Count == 0 || regions.Contains(cell.Region))
        .Sum(cell => ageIndexes.Sum(i => figures(cell)[i]));

    private static HashSet<string> Codes(IQueryCollection query, string key) => query[key]
        .SelectMany(value => (value ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        .ToHashSet(StringComparer.OrdinalIgnoreCase);
}
