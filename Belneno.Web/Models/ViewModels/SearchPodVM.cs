using Belneno.Shared.Models;
using Belneno.Shared.Models.Results;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    public class SearchPodVM
    {
        public SearchPodVM()
        {
            Years = new List<int>();
            Weeks = new Dictionary<int, string>();
        }

        public Dictionary<Guid, string> Suppliers { get; set; }
        public Dictionary<Guid, string> Networks { get; set; }
        public Dictionary<Guid, string> Podcasts { get; set; }

        #region Available Target Options
        /// <summary>
        /// Available years for now. E.g. 2021, 2022, 2023..
        /// </summary>
        public List<int> Years { get; set; }

        /// <summary>
        /// Available weeks for current year.
        /// 
        /// Key = week (numeric) and value = since/from [date] until/to [date].
        /// </summary>
        public Dictionary<int, string> Weeks { get; set; }
        public int CurrentWeek { get; set; }
        public int CurrentYear { get; set; }
        #endregion

        public PagedResult<PodTargetRow> PagedTargetRows { get; set; }
        public bool AnyRows
        {
            get
            {
                if (PagedTargetRows == null)
                    return false;

                // Null Items counts as no rows.
                return PagedTargetRows.Items?.Any() == true;
            }
        }





        /// <summary>
        /// Reach Chart data based on current targeting.
        /// </summary>
        public List<ReachChartCard> ReachChartCards { get; set; }

        /// <summary>
        /// First row payload used in the presentation.
        /// </summary>
        public List<ReachChartCard> ReachChartCardsFirstRow => ReachChartCards.Take(2).ToList();
        /// <summary>
        /// Second row payload used in the presentation.
        /// </summary>
        public List<ReachChartCard> ReachChartCardsSecondRow => ReachChartCards.Skip(2).Take(2).ToList();
        /// <summary>
        /// Third row payload used in the presentation.
        /// </summary>
        public List<ReachChartCard> ReachChartCardsThirdRow => ReachChartCards.Skip(4).Take(1).ToList();

        public bool AnyReachChartCards => ReachChartCards?.Any() ?? false;



        /// <summary>
        /// Payload for Podnews.
        /// </summary>
        public PagedResult<PodNewsModel> PodNewsPaged { get; set; }
        /// <summary>
        /// False when the result or its items are null.
        /// </summary>
        public bool AnyPodNewsItems => PodNewsPaged?.Items?.Any() ?? false;
    }

    public class ReachChartCard
	{
		public string Title { get; set; }
		public LineChartData<long> ReachChart { get; set; }
		public bool AnyReachChartDatapoints => ReachChart?.Datapoints?.Any() ?? false;
	}

    public class PodTargetRow : PodTargetRowResult
    {
        /// <summary>
        /// Relative links built from the ids of the base result.
        /// </summary>
        public string NetworkHref => $"poddindex/network/{NetworkId}";

        public string SupplierHref => $"poddindex/supplier/{SupplierId}";

        /// <summary>
        /// Filled from breakdown query request.
        /// </summary>
        public string PodcastHref { get; set; }

        public string FormattedReach => string.Format("{0:n0}", Reach);

        /// <summary>
        /// P1 expects a fraction, so 0.5 shows as 50.0 %.
        /// </summary>
        public string FormattedReachPercentage => string.Format("{0:P1}", ReachPercentage);

        public string FormattedStreams => string.Format("{0:n0}", Streams);

        public string FormattedStreamsPercentage => string.Format("{0:P1}", StreamsPercentage);
    }
}
