/*
 * Carries a view name and a sort key as plain strings.
 */
namespace Belneno.Shared.Models.Requests
{
    public class TotalReachRequest
    {
        public string View { get; set; }
        public string SortBy { get; set; }
    }
}
