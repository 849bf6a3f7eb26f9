using System.Collections.Generic;

namespace Belneno.Shared.Models
{
    /// <summary>
    /// Search term and filters of a reach export; a filter left out is null.
    /// </summary>
    public class CreateExport
    {
        public string SearchTerm { get; set; }
        public List<string> Platforms { get; set; }
        public List<string> Ages { get; set; }
        public List<string> Categories { get; set; }
        public List<string> Genders { get; set; }
        public List<string> Regions { get; set; }
    }
}
