namespace Belneno.Web.Models;

/// <summary>
/// One region of the sidebar map: Key is the value put on the route (e.g. "r01"), Code names the
/// map shape (id "aReg-" + Code), Path is the shape's SVG path and Name its label.
/// </summary>
public class RegionData
{
    public string Key { get; set; } = null!;
    public string Code { get; set; } = null!;
    public string Path { get; set; } = null!;
    public string Name { get; set; } = null!;
}
