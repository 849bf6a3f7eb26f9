/*
 * Menu data: sub-menu entries, each a name and a URL.
 */
namespace Belneno.Shared.Models.Results;

public class OverviewMenuResult
{
    public MenuItem[] SubMenuItems { get; set; }
}

public class MenuItem
{
    public string Name { get; set; }
    public string Url { get; set; }
}
