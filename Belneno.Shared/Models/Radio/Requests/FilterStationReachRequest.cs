/*
 * Adds a single Year and Week filter to the inherited paging fields.
 */
namespace Belneno.Shared.Models.Radio.Requests
{
    public class FilterStationReachRequest : PagedRequest
    {
        public short Year { get; set; }
        public short Week { get; set; }
    }
}
