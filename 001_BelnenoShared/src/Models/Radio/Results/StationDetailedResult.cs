using System.Collections.Generic;

namespace Belneno.Shared.Models.Radio.Results
{
    /// <summary>
    /// A station with its text and link, and the stations (networks) it belongs to.
    /// </summary>
    public class StationDetailedResult : StationResult
    {
        public string Description { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public List<StationResult> Parents { get; set; }
    }
}
