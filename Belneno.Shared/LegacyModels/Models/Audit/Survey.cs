/*
 * A survey with its period, population and reach lists. The constructor creates both lists empty,
 * so they are never null unless replaced. Year is derived from PeriodFrom, so a period running
 * from December into January reports the December year, unlike circulation details, which take
 * their year from PeriodTo.
 */
using System;
using System.Collections.Generic;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class Survey
    {
        public Survey()
        {
            Reaches = new List<Reach>();
            RegionReaches = new List<RegionReach>();
        }
        public virtual int Id { get; set; }

        public virtual string Name { get; set; }

        public virtual string ShortName { get; set; }

        public virtual DateTime PeriodFrom { get; set; }
        public virtual DateTime PeriodTo { get; set; }

        public virtual int Year { get { return this.PeriodFrom.Year; } }

        public virtual int? Population { get; set; }

        public virtual DateTime? Public { get; set; }

        public virtual DateTime Updated { get; set; }

        public virtual int UpdatedBy { get; set; }

        public virtual IList<Reach> Reaches { get; set; }
        public virtual IList<RegionReach> RegionReaches { get; set; }
    }
}
