/*
 * Gathers paging, a week and year range, and search and sort settings. Optional Guid filters for
 * supplier, network and podcast, a nullable commercial flag and an export aggregate choice can
 * narrow the query.
 */
using Belneno.Shared.Enums;
using System;

namespace Belneno.Shared.Models.Requests
{
    public class SearchPodRequest 
    {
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

        public Guid? SupplierId { get; set; }
        public Guid? NetworkId { get; set; }

        public Guid? PodcastId { get; set; }

        public bool? IsCommercial { get; set; }

        public ExportAggregates ExportAggregate { get; set; }
    }
}
