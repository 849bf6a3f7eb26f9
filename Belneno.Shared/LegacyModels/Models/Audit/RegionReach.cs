/*
 * Reach value and percentage for one media, survey and region; both figures are nullable.
 * Survey.RegionReaches is a separate list, so setting Survey here does not add this object to it.
 */
using System;
using Belneno.Shared.LegacyModels.Models.Basics;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class RegionReach
    {
        public virtual int Id { get; set; }

        public virtual Basics.Media Media { get; set; }

        public virtual Survey Survey { get; set; }

        public virtual Region Region { get; set; }

        public virtual decimal? Value { get; set; }

        public virtual decimal? Percentage { get; set; }

        public virtual DateTime Updated { get; set; }

        public virtual int UpdatedBy { get; set; }
    }
}
