/*
 * Extends the traffic result with what a view needs to draw three line charts and a table of
 * traffic rows. The Any flags guard each chart and the table. TrafficTable narrows its rows to the
 * unit named in ActiveUnit, and UnitNames lists the distinct units to choose from. Row numbers are
 * turned into display text with the current culture's number formats.
 */
using Belneno.Web.Models.Partials;
using Belneno.Shared.Models.Results;
using System;

namespace Belneno.Web.Models.ViewModels
{
    public class TrafficVM : TrafficResult
    {
        public LineChartData<int>? PageViewsChart { get; set; }

        public bool AnyPageViewsChartDatapoints 
        { 
            get 
            {
                // Comparing with true turns a null chart or null datapoint list into false rather
                // than null. The other chart flags work the same way.
                return PageViewsChart?.Datapoints?.Any() == true;
            }
        }

        public LineChartData<int>? UniqueBrowsersChart { get; set; }

        public bool AnyUniqueBrowsersChartDatapoints
        {
            get
            {
                return UniqueBrowsersChart?.Datapoints?.Any() == true;
            }
        }

        public LineChartData<int>? VisitsChart { get; set; }

        public bool AnyVisitsChartDatapoints
        {
            get
            {
                return VisitsChart?.Datapoints?.Any() == true;
            }
        }

        public TrafficTable? TrafficTable { get; set; }

        /// <summary>
        /// Created up front, so a view can read it without a null check.
        /// </summary>
        public InfoCommentPartialModel InformationPartial { get; set; } = new();
    }

    public class TrafficTable
    {
        public int ActiveYear { get; set; }

        public string? ActiveUnit { get; set; }

        public IEnumerable<string>? UnitNames
        {
            get
            {
                // Null when Rows is null. Otherwise this is a lazy sequence, so the rows are read
                // again on each enumeration, and a null UnitName can appear as one entry.
                return Rows?.Select(x => x.UnitName).Distinct();
            }
        }

        public IList<TrafficTableRow>? Rows { get; set; }

        public IList<TrafficTableRow>? FilteredRows
        {
            get
            {
                // Builds a new list on every read using plain string equality, so matching is
                // case-sensitive and a null ActiveUnit selects rows whose UnitName is null.
                // AnyFilteredRows reads this, so it repeats the filter.
                return Rows?.Where(x => x.UnitName == ActiveUnit)?.ToList();
            }
        }

        public bool AnyRows
        {
            get
            {
                return Rows?.Any() ?? false;
            }
        }

        public bool AnyFilteredRows
        {
            get
            {
                return FilteredRows?.Any() ?? false;
            }
        }

        public List<int> Years { get; set; } = new List<int>();
    }

    public class TrafficTableRow : SiteTrafficItem
    {
        public string FormattedPageViews
        {
            get
            {
                // The n0 format uses the current culture's group separator with no decimals; for
                // example, 12345 shows as 12,345 under en-US.
                return string.Format("{0:n0}", this.PageViews);
            }
        }

        public string FormattedPageViewsDeltaPercentage
        {
            get
            {
                // The P1 format multiplies by 100 and keeps one decimal, so 0.1234 shows as 12.3%
                // under en-US.
                return string.Format("{0:P1}", this.PageViewsDeltaPercentage);
            }
        }

        public string FormattedUniqueBrowsers
        {
            get
            {
                return string.Format("{0:n0}", this.UniqueBrowsers);
            }
        }

        public string FormattedUniqueBrowsersDeltaPercentage
        {
            get
            {
                return string.Format("{0:P1}", this.UniqueBrowsersDeltaPercentage);
            }
        }

        public string FormattedVisits
        {
            get
            {
                return string.Format("{0:n0}", this.Visits);
            }
        }

        public string FormattedVisitsDeltaPercentage
        {
            get
            {
                return string.Format("{0:P1}", this.VisitsDeltaPercentage);
            }
        }

        public string FormattedVisitsPerUnique
        {
            get
            {
                // A missing ratio shows as an empty string rather than "0".
                if (VisitsPerUnique == null)
                {
                    return "";
                }
                else
                {
                    // Rounds to one decimal with midpoints going away from zero, so 2.25 becomes
                    // 2.3 rather than the banker's rounding result of 2.2.
                    return Math.Round(VisitsPerUnique.Value, 1, MidpointRounding.AwayFromZero).ToString();
                }
            }
        }

        public string FormattedPageViewsPerVisit
        {
            get
            {
                // Handles the missing value and rounds the same way as FormattedVisitsPerUnique.
                if (PageViewsPerVisit == null)
                {
                    return "";
                }
                else
                {
                    return Math.Round(PageViewsPerVisit.Value, 1, MidpointRounding.AwayFromZero).ToString();
                }
            }
        }
    }
}
