using Belneno.Shared.Enums;

namespace Belneno.Shared.Models
{
    /// <summary>
    /// Page, page size and sort order of a list request.
    /// </summary>
    public class PagedRequest
    {
        public int Page { get; set; }
        public int Size { get; set; }
        public string SortBy { get; set; }
        public SortDirections SortDirection { get; set; }
    }
}
