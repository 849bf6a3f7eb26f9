using System.Collections.Generic;

namespace Belneno.Shared.Models
{
    /// <summary>
    /// The filters of the reach table an export is made from.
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
