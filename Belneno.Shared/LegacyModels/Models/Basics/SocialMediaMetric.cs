/*
 * One social media reading for a period, with a count for each metric and a computed Date.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class SocialMediaMetric
    {
        /// <summary>
        /// Date is the period's midpoint rounded down to whole days, and it keeps the time of day
        /// of PeriodFrom. For a seven-day span, 7 / 2 = 3 in integer division, so Date is
        /// PeriodFrom plus three days.
        /// </summary>
        public DateTime Date => PeriodFrom.AddDays((PeriodTo - PeriodFrom).Days / 2);

        public DateTime PeriodFrom { get; set; }
        public DateTime PeriodTo { get; set; }
        public long Value { get; set; }
        public string UnitName { get; set; }
        public string Source { get; set; }
        public long Followers { get; set; }
        public long Posts { get; set; }
        public long Comments { get; set; }
        public long Likes { get; set; }
        public long Shares { get; set; }
        public long Views { get; set; }
        public long Videos { get; set; }
        public long Subscribers { get; set; }
        public long Tweets { get; set; }
        public long Retweets { get; set; }
        public long Friends { get; set; }
        public long Mentions { get; set; }
        public long Engagement { get; set; }
    }
}
