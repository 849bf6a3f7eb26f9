/*
 * Extends the paging request with a free-text search term for stations.
 */
using Belneno.Shared.Enums;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class FilterStationRequest : PagedRequest
    {
        public string SearchTerm { get; set; }
    }
}
