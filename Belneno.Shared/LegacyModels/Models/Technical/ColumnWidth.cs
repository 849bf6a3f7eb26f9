/*
 * Stores one width entry of a Column: a nullable Width with its Unit, an optional Serial that
 * orders the entries and picks the predecessor used for spacing, an AllowAd flag and edit stamps.
 */
using System;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class ColumnWidth
    {
        public virtual int Id { get; set; }
        public virtual int? ColumnId { get; set; }
        public virtual decimal? Width { get; set; }
        public virtual Unit WidthUnit { get; set; }
        public virtual int? Serial { get; set; }
        public virtual System.DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual int? PostId { get; set; }
        public virtual bool AllowAd { get; set; }
    }
}
