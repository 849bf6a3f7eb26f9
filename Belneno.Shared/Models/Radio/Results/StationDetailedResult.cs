using System;
using System.Collections.Generic;

namespace Belneno.Shared.Models.Radio.Results
{
    /// <summary>
    /// One station with its texts, link and parent stations (the radio company first).
    /// </summary>
    public class StationDetailedResult
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public List<StationResult> Parents { get; set; } = new List<StationResult>();
    }
}
