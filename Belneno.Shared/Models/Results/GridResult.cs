namespace Belneno.Shared.Models.Results;

/// <summary>
/// One medium in a platform's grid. NoReport marks a medium without a report to link to.
/// </summary>
public class GridResult
{
    public int MediaId { get; set; }
    public string Title { get; set; }
    public string Type { get; set; }
    public string Url { get; set; }
    public string CoverAlt { get; set; }
    public bool NoReport { get; set; }
}
