/*
 * One value row of a Circulation, classified by a CirculationCategory.
 * Circulation.AddCirculationItem sets the Circulation back-reference when the item is attached.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class CirculationItem
    {
        public virtual int Id { get; set; }
        public virtual Circulation Circulation { get; set; }
        public virtual CirculationCategory CirculationCategory { get; set; }
        public virtual string Variant { get; set; }
        /// <summary>
        /// May be null. The view models pass a null value through, or it turns a discount sum null.
        /// </summary>
        public virtual int? Value { get; set; }
        public virtual string Note { get; set; }
        public virtual int OrderWeight { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual string TableName { get; set; }
        public virtual int PostId { get; set; }
    }
}
