using Belneno.Shared.Enums;
using Belneno.Shared.Models.Results;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    /// <summary>
    /// The representation for a overall (any) search that we present.
    /// </summary>
    public class SearchVM
    {
        public List<TargetReachHeader> TargetReachHeaders { get; set; }
        /// <summary>
        /// Five fixed columns plus one per target header; 3 headers give 8.
        /// </summary>
        public int TotalTargetReachHeaders => 5 + (TargetReachHeaders?.Count ?? 0);
        public string TargetSourceYear { get; set; }
        public string TargetSourceWeek { get; set; }



        public IList<string> TargetSources { get; set; }


        public IList<TargetTable> TargetTables { get; set; }
        public bool AnyTargetTables => TargetTables?.Any() ?? false;

        /// <summary>
        /// When we display the tables with targets, only display it is visible if we target on more than one media.
        /// </summary>
        public bool IsTargetTablesToggable => AnyTargetTables && !(TargetTables.Count == 1);

        public DemographicTable DemographicTable { get; set; }

        /// <summary>
        /// Sammanlagd Befolkning. Value to be presented in the pie chart.
        /// </summary>
        public int DemographicPopulationSum { get; set; }
        public string FormattedDemographicPopulationSum => string.Format("{0:n0}", DemographicPopulationSum);

        public string DemographicPopulationSource { get; set; }
        /// <summary>
        /// The label is prefixed even when the source is null, giving just "Källa: ".
        /// </summary>
        public string FormattedDemographicPopulationSource => "Källa: " + DemographicPopulationSource;



        
        /// <summary>
        /// Sammanlagt antal individer som är kvinnor.
        /// </summary>
        public int WomenSum { get; set; }
        public string FormattedWomenSum => string.Format("{0:n0}", WomenSum);

        /// <summary>
        /// Sammanlagt antal individer som är män.
        /// </summary>
        public int MenSum { get; set; }
        public string FormattedMenSum => string.Format("{0:n0}", MenSum);






        public IEnumerable<GenderAgePopulation> GenderAgePopulations { get; set; }
    }

    public class GenderAgePopulation : GenderAgePopulationResult
	{
		public string GenderImageSource
		{
			get
			{
				// Genders other than male and female get no image, so the view must handle null.
				return GenderType switch
				{
					GenderTypes.Men => "img/male.svg",
					GenderTypes.Women => "img/female.svg",
					_ => null
				};
			}
		}

		public string GenderCssClass
		{
			get
			{
				return GenderType switch
				{
					GenderTypes.Men => "male",
					GenderTypes.Women => "female",
					_ => null
				};
			}
		}

		public string FormattedPopulation => string.Format("{0:n0}", Population);
	}

	public class DemographicTable
	{
		/// <summary>
		/// I princip alltid femton st.
		/// </summary>
		public IEnumerable<DemographicTableRow> DemographicTableRows { get; set; }

		public bool AnyRows => DemographicTableRows?.Any() ?? false;

		public string PopulationSource { get; set; }
		public string Population1680Source { get; set; }
		public string HouseholdSource { get; set; }
		public string AverageIncomeSource { get; set; }
	}

	public class DemographicTableRow
	{
		/// <summary>
		/// Namn på kommun / län / region.
		/// </summary>
		public string Region { get; set; }

		public int Population { get; set; }
		public string FormattedPopulation => string.Format("{0:n0}", Population);

		public int Population1680 { get; set; }
		public string FormattedPopulation1680 => string.Format("{0:n0}", Population1680);

		/// <summary>
		/// Anger antal hushåll i länet (samlat för bägge kön).
		/// </summary>
		public int Households { get; set; }
		public string FormattedHouseholds => string.Format("{0:n0}", Households);

		public int AverageIncome { get; set; }
		public string FormattedAverageIncome => string.Format("{0:n0}", AverageIncome);
	}

	public class TargetTable
	{
        public string Title { get; set; }

        public int Ip { get; set; }

        public Foundations Foundation
		{
            get
			{
                // Ip under 25 is Danger, over 51 is Success, and 25 to 51 inclusive is Warning.
                if (Ip < 25)
                    return Foundations.Danger;

                if (Ip > 51)
                    return Foundations.Success;

                return Foundations.Warning;
            }
		}

        public string IpStatus
		{
            get
			{
                // The warning uses <= 25, so an Ip of exactly 25 is flagged while its foundation
                // is Medium.
                if (Ip <= 25)
                    return "För få intervjupersoner";

                return null;
			}
		}

        public IList<TargetRow> TargetRows { get; set; }
        public bool AnyRows
        {
            get
            {
                return TargetRows?.Any() == true;
            }
        }

        /// <summary>
        /// True when at least one row has a non-empty ColumnValues array; null arrays are skipped.
        /// </summary>
        public bool AnyTargetListColumns => TargetRows?.Any(x => x.ColumnValues?.Any() == true) ?? false;
    }

    public class TargetRow
    {
        public int? MediaId { get; set; }

        /// <summary>
        /// Index position.
        /// </summary>
        public int Index { get; set; }

        public bool IsGoldStandard { get; set; }

        public string MediaName { get; set; }

        public string MediaUrl { get; set; }

        public string MediaHref { get; set; }

        public PlatformTypes PlatformType { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// E.g. the Number Of Good Results. Or: Andel Träffsäkerhet %.
        /// </summary>
        public string[] ColumnValues { get; set; }
    }
}
