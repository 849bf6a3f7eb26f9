/*
 * Turns string query parameters into a SearchPodRequest by parsing each one leniently. A value
 * that fails to parse falls back to a default or to null instead of throwing. Only ToApiModel is
 * supported; both list conversions throw NotSupportedException.
 */
using Belneno.Shared.Enums;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Constants;

namespace Belneno.Web.Models.Queries
{
    public class PodFilterQuery : QueryBase<SearchPodRequest>
    {
        public string Podcastid { get; set; }
        public string Supplierid { get; set; }
        public string Networkid { get; set; }
        public string Size { get; set; }
        public string Iscommercial { get; set; }
        public string Page { get; set; }
        public string Week { get; set; }
        public string Year { get; set; }
        public string SearchTerm { get; set; }
        public string Sort { get; set; }
        public string Direction { get; set; }
        public string Indexes { get; set; }

        /// <summary>
        /// Guid, week, year and index values that do not parse become null, and Page falls back to
        /// 1. Size falls back to the Pod page-size constant, and int.Parse throws if that constant
        /// is not an integer.
        /// </summary>
        public override SearchPodRequest ToApiModel()
        {
            // bool.TryParse accepts only "true" or "false", in any case, so "1" or "yes" leaves
            // IsCommercial null. Direction is parsed ignoring case, so "DESC" gives Desc, and an
            // unknown or empty value also gives Desc.
            return new SearchPodRequest
            {
                PodcastId = Guid.TryParse(Podcastid, out var podcastid) ? podcastid : null,
                Size = int.TryParse(Size, out var size) ? size : int.Parse(QueryStrings.TablePageSize.Pod),
                SupplierId = Guid.TryParse(Supplierid, out var supplierid) ? supplierid : null,
                IsCommercial = bool.TryParse(Iscommercial, out var iscommercial) ? iscommercial : null,
                NetworkId = Guid.TryParse(Networkid, out var networkid) ? networkid : null,
                Page = int.TryParse(Page, out var page) ? page : 1,
                FromWeek = int.TryParse(Week, out var week) ? week : null,
                FromYear = int.TryParse(Year, out var year) ? year : null,
                SearchTerm = SearchTerm,
                SortBy = Sort,
                SortDirection = Enum.TryParse<SortDirections>(Direction, true, out var direction) ? direction : SortDirections.Desc,
                Indexes = int.TryParse(Indexes, out var index) ? index : null
               
            };
        }

        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            throw new NotSupportedException();
        }

        public override IEnumerable<string> ToValueList()
        {
            throw new NotSupportedException();
        } 
    }

}
