using Belneno.Shared.Enums;

namespace Belneno.Shared.Models.Requests
{
    /// <summary>
    /// The reach table's filters (as for an export) with its view, time, size, sorting and source.
    /// </summary>
    public class ReachTableRequest : CreateExport
    {
        public string View { get; set; }
        public string Time { get; set; }
        public string Size { get; set; }
        public string SortBy { get; set; }
        public SortDirections SortDirection { get; set; }
        public AuditTypes AuditType { get; set; }
    }
}
