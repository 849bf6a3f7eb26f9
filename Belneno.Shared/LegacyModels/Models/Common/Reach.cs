/*
 * Stores a reach figure for a media in a survey and builds a display name from the starting year
 * of that survey.
 */
using Belneno.Shared.LegacyModels.Models.Audit;
using Belneno.Shared.LegacyModels.Models.Basics;
using System;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    public class Reach
    {
        public virtual int Id { get; set; }
        public virtual Basics.Media Media { get; set; }
        public virtual Survey Survey { get; set; }
        public virtual decimal? Value { get; set; }
        public virtual decimal? Percentage { get; set; }
        public virtual int? PageViews { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        /// <summary>
        /// Computed on each read, and it needs Survey to be set, because GetFullName reads its
        /// PeriodFrom.
        /// </summary>
        public virtual string FullName { get => GetFullName(Survey); }
        /// <summary>
        /// Only the year of PeriodFrom is used and the month and day are dropped, so a survey
        /// starting in 2019 gives "Räckvidd 2019".
        /// </summary>
        public static string GetFullName(Survey survey)
        {
            string year = survey.PeriodFrom.Year.ToString();
            return $"Räckvidd {year}";
        }
    }
}
