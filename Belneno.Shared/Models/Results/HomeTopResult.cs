/*
 * Shapes top lists: a result holds a source label and several titled lists. Each list is tied to a
 * platform code and holds items with a title, subtitle, media URL and integer reach.
 */
namespace Belneno.Shared.Models.Results;

public class HomeTopResult
{
    public string Source { get; set; }
    public TopListResult[] TopLists { get; set; }
}

public class TopListResult
{
    public string Title { get; set; }
    public string PlatformCode { get; set; }
    public TopListItem[] Items { get; set; }
}

public class TopListItem
{
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string MediaUrl { get; set; }
    public int Reach { get; set; }
}
