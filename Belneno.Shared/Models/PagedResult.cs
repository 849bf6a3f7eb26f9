using System;
using System.Collections.Generic;

namespace Belneno.Shared.Models
{
    /// <summary>
    /// One page of a list, with the links (absolute URIs carrying a "page" query) to the pages around
    /// the current one that the pager shows, and to the first and last page.
    /// </summary>
    public class PagedResult<T>
    {
        public IList<T> Items { get; set; }
        public int CurrentPage { get; set; }
        public List<Uri> IndexPages { get; set; }
        public Uri FirstPage { get; set; }
        public Uri LastPage { get; set; }
    }
}
