/*
 * Describes a region by its code and name, a validity span from PeriodFrom to an optional
 * PeriodTo, and an optional center and size.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    public class Region
    {
        public Region() { }

        public virtual int Id { get; set; }
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime PeriodFrom { get; set; }
        public virtual DateTime? PeriodTo { get; set; }
        /// <summary>
        /// All four of these values are nullable floats, so a region may lack any of them.
        /// </summary>
        public virtual float? CenterLong { get; set; }
        public virtual float? CenterLat { get; set; }
        public virtual float? WidthLong { get; set; }
        public virtual float? HeightLat { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual string TableName { get; set; }
        public virtual int? PostId { get; set; }
    }
}
