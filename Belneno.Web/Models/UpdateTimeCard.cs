/*
 * Pairs a chart card with its update interval, and Time turns IsDaily into the text "daily" or
 * "weekly".
 */
using Belneno.Web.Enums;

namespace Belneno.Web.Models
{
    public class UpdateTimeCard
    {
        public ChartCards Card { get; set; }
        public bool IsDaily { get; set; }

        public string Time
        {
            get
            {
                return IsDaily ? "daily" : "weekly";
            }
        }
    }
}
