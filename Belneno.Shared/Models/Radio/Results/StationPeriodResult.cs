/*
 * Names one year and week period, using int where the reach models use short.
 */
namespace Belneno.Shared.Models.Radio.Results
{
    public class StationPeriodResult
    {
        public int Year { get; set; }
        public int Week { get; set; }
    }
}
