/*
 * Holds a paging size, a page and an optional Indexes value, and its empty constructor sets
 * nothing.
 */
namespace Belneno.Shared.Models.Requests
{
    public class SearchPodNewsRequest
    {
        public int Size { get; set; }
        public int Page { get; set; }
        public int? Indexes { get; set; }

        public SearchPodNewsRequest()
        {
        }
    }
}
