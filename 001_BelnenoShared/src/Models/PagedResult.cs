using System.Collections.Generic;

namespace Belneno.Shared.Models
{
    /// <summary>
    /// One page of a list, with the page numbers around the current one that the pager shows.
    /// </summary>
    public class PagedResult<T>
    {
        public List<T> Items { get; set; }
        public int CurrentPage { get; set; }
        public List<int> IndexPages { get; set; }
        public int FirstPage { get; set; }
        public int LastPage { get; set; }
    }
}
