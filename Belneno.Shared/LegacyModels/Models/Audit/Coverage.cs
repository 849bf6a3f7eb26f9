/*
 * A coverage value and total for one media over a date period, with the same Updated, UpdatedBy,
 * TableName and PostId fields as the circulation classes.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class Coverage
    {
        public virtual int Id { get; set; }
        public virtual int MediaId { get; set; }
        public virtual DateTime PeriodFrom { get; set; }
        public virtual DateTime PeriodTo { get; set; }
        public virtual decimal? Value { get; set; }
        public virtual decimal? Total { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual string TableName { get; set; }
        public virtual int PostId { get; set; }
    }
}
