using Belneno.Web.Models;

namespace Belneno.Web.Constants;

/// <summary>
/// The municipalities the heatmap draws, by municipality code. Each path is a plain square placed
/// roughly where the municipality lies, in a 0 0 100 200 view box. Each read hands out new nodes, so the
/// values one view model writes onto them stay its own.
/// </summary>
public static class MapConstants
{
    public static List<HeatmapNodeModel> HeatmapNodes => new()
    {
        new() { Code = "2584", Name = "Kiruna", Path = "M50 10h12v12h-12z" },
        new() { Code = "2480", Name = "Umeå", Path = "M64 60h12v12h-12z" },
        new() { Code = "2281", Name = "Sundsvall", Path = "M58 90h12v12h-12z" },
        new() { Code = "0380", Name = "Uppsala", Path = "M62 128h12v12h-12z" },
        new() { Code = "0180", Name = "Stockholm", Path = "M66 142h12v12h-12z" },
        new() { Code = "1480", Name = "Göteborg", Path = "M22 160h12v12h-12z" },
        new() { Code = "1280", Name = "Malmö", Path = "M30 186h12v12h-12z" },
        new() { Code = "2580", Name = "Luleå", Path = "M76 40h12v12h-12z" },
        new() { Code = "0181", Name = "Södertälje", Path = "M66 156h12v12h-12z" },
        new() { Code = "0182", Name = "Nacka", Path = "M80 142h12v12h-12z" },
        new() { Code = "0184", Name = "Solna", Path = "M80 128h12v12h-12z" },
        new() { Code = "1488", Name = "Trollhättan", Path = "M22 146h12v12h-12z" },
        new() { Code = "1490", Name = "Borås", Path = "M36 160h12v12h-12z" },
    };
}
