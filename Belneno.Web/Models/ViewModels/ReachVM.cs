/*
 * View model for a reach section: an information partial, a chart over time, a table of reach by
 * source, and a flag for starting hidden.
 */
using Belneno.Web.Models.Partials;
using System.Linq;
using System.Collections.Generic;

namespace Belneno.Web.Models.ViewModels
{
	public class ReachVM
	{
		/// <summary>
		/// Information partial.
		/// </summary>
		public InfoCommentPartialModel InformationPartial { get; set; } = new InfoCommentPartialModel();

		public LineChartData<ChartTimeLineData<long>> ReachChart { get; set; }
		public bool AnyReachChartDatapoints => ReachChart?.Datapoints?.Any() ?? false;

		public ReachTable ReachTable { get; set; }

        public bool IsHiddenByDefault { get; set; }
    }

	public class ReachTable
	{
		public IList<ReachTableRow> Rows { get; set; }
		public bool AnyRows => Rows?.Any() ?? false;

		/// <summary>
		/// Lets the page-views column appear only when some row has a value.
		/// </summary>
		public bool AnyPageViews => Rows?.Any(x => x.PageViews.HasValue) ?? false;
	}

	public class ReachTableRow
	{
		public string Source { get; set; }

		public decimal Reach { get; set; }
		public decimal ReachPercentage { get; set; }
		public decimal? PageViews { get; set; }


		/// <summary>
		/// We present the results in "thousands".
		/// We don't display decimals.
		/// </summary>
		public string FormattedReach => string.Format("{0:n0}", decimal.Round(Reach / 1000)) + "'";

		public string FormattedFullReach => string.Format("{0:n0}", Reach);

		/// <summary>
		/// P1 multiplies by 100 and keeps one decimal, so 0.234 prints as 23.4 % in the current
		/// culture.
		/// </summary>
		public string FormattedReachPercentage => string.Format("{0:P1}", ReachPercentage);

		/// <summary>
		/// Null without a value, so the cell can stay empty.
		/// </summary>
		public string FormattedPageViews => PageViews.HasValue ? string.Format("{0:n0}", PageViews) + "'" : null;
	}
}
