/*
 * Gathers what a media's basics page shows: identity, owner and media house links, contact
 * details, audit tables, brand reach rows, and two sets of gender and age charts, one for the
 * whole media and one filtered. The computed members derive display strings and show/hide flags
 * from the settable data, so they give useful results only once that data is set. The information
 * partial, interest table and spending table start as new instances so a view can use them without
 * null checks.
 */
using Belneno.Web.Models.Partials;

namespace Belneno.Web.Models.ViewModels
{
    public class BaseBasicsVM
    {
        public InfoCommentPartialModel InformationPartial { get; set; } = new InfoCommentPartialModel();

        public int MediaId { get; set; }
        public string MediaName { get; set; }

        public string Owner { get; set; }
        public string OwnerHref { get; set; }
        /// <summary>
        /// Reads OwnerHref with no null check, so OwnerHref must be set before this is read; an
        /// href starting with "Basics/" counts as not valid.
        /// </summary>
        public bool ValidOwnerHref => !OwnerHref.StartsWith("Basics/");



        public string MediaHouse { get; set; }
        public string MediaHouseHref { get; set; }
        /// <summary>
        /// Same rule as ValidOwnerHref, applied to MediaHouseHref.
        /// </summary>
        public bool ValidMediaHouseHref => !MediaHouseHref.StartsWith("Basics/");

        public string Website { get; set; }
        public string WebsiteHref => "https://" + Website;

        public string VisitingAddress { get; set; }
        public string VisitingCity { get; set; }
        public string FullVisitingAddress => VisitingAddress + ", " + VisitingCity;

        public string Address { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// Commas are stripped from Address so the only comma separates the street part from the
        /// postal code and city; a null Address leaves ", PostalCode City".
        /// </summary>
        public string FullAddress => $"{Address?.Replace(",", "")}, {PostalCode} {City}";

        public string Phone { get; set; }
        public string Email { get; set; }
        public string EmailHref => "mailto:" + Email;

        /// <summary>
        /// Empty when MediaId is 0; otherwise a logotype picture address keyed by MediaId.
        /// </summary>
        public string CoverSrc => MediaId != 0 ? $"https://api.pressdata.example/Api/Pictures/MediaLogotype?mediaId={MediaId}" : string.Empty;
        public string CoverAlt => "brand-logo";

        public IList<AuditTableColumn> AuditTableColumns { get; set; }
        public bool AnyAuditTableColumns => AuditTableColumns?.Any() == true;
        
        public IList<AuditTableRow> AuditTableRows { get; set; }
        public bool AnyAuditTableRows => AuditTableRows?.Any() == true;

        public IList<AuditTableGroup> AuditTableGroups { get; set; }
        public bool AnyAuditTableGroups => AuditTableGroups?.Any() == true;

        public decimal TotalReachValue { get; set; }
        /// <summary>
        /// n0 groups thousands with no decimals in the current culture, so under en-US 12345.6
        /// gives "12,346".
        /// </summary>
        public string FormattedTotalReachValue => $"{TotalReachValue:n0}";
        public string TotalReachSource { get; set; }

        public IList<BrandReach> BrandPrintReachRows { get; set; }
        public bool AnyBrandPrintReachRows => BrandPrintReachRows?.Any() == true;

        public IList<BrandReach> BrandDigitalReachRows { get; set; }
        public bool AnyBrandDigitalReachRows => BrandDigitalReachRows?.Any() == true;

        public ReachTable ReachTable { get; set; }



        public GenderDoughnutChartData<long> MediaMaleDoughnutChart { get; set; }
        public GenderDoughnutChartData<long> MediaFemaleDoughnutChart { get; set; }
        public BarChartData<long> MediaAgeBarChart { get; set; }

        /// <summary>
        /// Hidden when the chart is missing or when its TotalReach is null or negative.
        /// </summary>
        public bool IsMaleDoughnutChartHidden => MediaMaleDoughnutChart?.TotalReach == null || MediaMaleDoughnutChart?.TotalReach < 0;
        public bool IsFemaleDoughnutChartHidden => MediaFemaleDoughnutChart?.TotalReach == null || MediaFemaleDoughnutChart?.TotalReach < 0;
        /// <summary>
        /// Hidden when the chart is null or every datapoint value is negative; an empty datapoint
        /// list also hides it, because All is true when there are no elements.
        /// </summary>
        public bool IsAgeBarChartHidden => MediaAgeBarChart == null || MediaAgeBarChart.Datapoints.All(x => x.Value < 0);

        /// <summary>
        /// Takes the male chart's total and falls back to the female one; if neither has a total it
        /// is null, which formats to an empty string below.
        /// </summary>
        public long? MediaChartTotalReach => MediaMaleDoughnutChart?.TotalReach ?? MediaFemaleDoughnutChart?.TotalReach;
        public string FormattedMediaChartTotalReach => $"{MediaChartTotalReach:n0}";
        public string MediaSource => MediaMaleDoughnutChart?.SurveyName ?? MediaFemaleDoughnutChart?.SurveyName;

        public bool AnyMediaDoughnutDatapoints => MediaMaleDoughnutChart?.Datapoints?.Any() == true || MediaFemaleDoughnutChart?.Datapoints?.Any() == true;
        public bool AnyMediaBarChartDatapoints => MediaAgeBarChart?.Datapoints?.Any() == true;



        public GenderDoughnutChartData<long> FilteredMaleDoughnutChart { get; set; }
        public GenderDoughnutChartData<long> FilteredFemaleDoughnutChart { get; set; }
        public BarChartData<long> FilteredAgeBarChart { get; set; }

        /// <summary>
        /// Uses the same male-then-female fallback as the media charts, here for the filtered
        /// charts.
        /// </summary>
        public long? FilteredChartTotalReach => FilteredMaleDoughnutChart?.TotalReach ?? FilteredFemaleDoughnutChart?.TotalReach;
        public string FormattedFilteredChartTotalReach => $"{FilteredChartTotalReach:n0}";
        public string FilteredSource => FilteredMaleDoughnutChart?.SurveyName ?? FilteredFemaleDoughnutChart?.SurveyName;

        public bool AnyFilteredDoughnutDatapoints => FilteredMaleDoughnutChart?.Datapoints?.Any() == true || FilteredFemaleDoughnutChart?.Datapoints?.Any() == true;
        public bool AnyFilteredBarChartDatapoints => FilteredAgeBarChart?.Datapoints?.Any() == true;



        /// <summary>
        /// Both tables start non-null so views can read them even if nothing assigns them.
        /// </summary>
        public InterestTable InterestTable { get; set; } = new();
        public SpendingTable SpendingTable { get; set; } = new();

        public bool IsGoldStandard { get; set; }
    }

    public class BrandReach
    {
        public string Label { get; set; }
        public decimal Value { get; set; }

        public string FormattedValue => $"{Value:n0}";
        public string Source { get; set; }
    }
}
