using System.Collections.Generic;
using Belneno.Shared.Enums;

namespace Belneno.Shared.Models.Requests
{
    /// <summary>
    /// The reach table's target group, sorting and paging, sent to discovery/reach/targets.
    /// </summary>
    public class ReachTableRequest
    {
        public string View { get; set; }
        public string Time { get; set; }
        public string Size { get; set; }
        public string SortBy { get; set; }
        public SortDirections SortDirection { get; set; }
        public string SearchTerm { get; set; }
        public List<string> Platforms { get; set; }
        public List<string> Ages { get; set; }
        public List<string> Categories { get; set; }
        public List<string> Genders { get; set; }
        public List<string> Regions { get; set; }
        public AuditTypes AuditType { get; set; }
    }
}
