/*
 * Holds the reach of one answer option of a survey question for a media, next to a TotalReach
 * count.
 */
namespace Belneno.Shared.LegacyModels.Models.Charts
{
    public class QuestionChartDataPoint
    {
        public string MediaName { get; set; }
        public string SurveyName { get; set; }
        public string QuestionName { get; set; }
        public string OptionName { get; set; }
        public int Reach { get; set; }
        public int TotalReach { get; set; }
    }
}
