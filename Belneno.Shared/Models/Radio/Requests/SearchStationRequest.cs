/*
 * Gathers paging, an optional week and year range, free-text search and sort settings for a
 * station search, optionally narrowed to one station by StationId.
 */
using Belneno.Shared.Enums;
using System;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class SearchStationRequest
    {
        /// <summary>
        /// Size and Page are non-nullable, so they read as zero when a caller leaves them unset.
        /// </summary>
        public int Size { get; set; }
        public int Page { get; set; }
        public int? FromWeek { get; set; }
        public int? ToWeek { get; set; }
        public int? FromYear { get; set; }
        public int? ToYear { get; set; }
        public int? Indexes { get; set; }
        public string SearchTerm { get; set; }
        public string SortBy { get; set; }
        public SortDirections SortDirection { get; set; }

        public Guid? StationId { get; set; }
    }
}
