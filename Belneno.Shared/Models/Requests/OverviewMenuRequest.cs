/*
 * Adds an IsDetailed flag to the inherited location details.
 */
namespace Belneno.Shared.Models.Requests
{
    public class OverviewMenuRequest:LocationDetails
    {
        public bool IsDetailed { get; set; }
    }
}
