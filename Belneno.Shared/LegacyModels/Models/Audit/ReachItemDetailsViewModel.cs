/*
 * A flat row of reach figures for one selection and survey period. Periods are kept as strings,
 * and PageViews is nullable, while Reach and ReachPct are non-nullable and default to 0.
 */
using Belneno.Shared.LegacyModels.Models.Common;
using Belneno.Shared.LegacyModels.Models;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class ReachItemDetailsViewModel
    {
        public string SelectionCode { get; set; }

        public string Period { get; set; }

        public string PeriodTo { get; set; }
        public int SurveyType { get; set; }
        public decimal Reach { get; set; }
        public decimal ReachPct { get; set; }

        public decimal? PageViews { get; set; }

        public string SurveyName { get; set; }
        public string DayTypeName { get; set; }
    }
}
