/*
 * Associates a FileType and ColorType with a media item by MediaId. It also holds an optional
 * Raster value with its two units, a note text, a ValidFrom/ValidTo pair in which ValidTo may be
 * null, edit stamps, and a Case with its CaseMode.
 */
using System;
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class MediaFileType
    {
        public virtual int Id { get; set; }
        public virtual int MediaId { get; set; }
        public virtual FileType FileType { get; set; }
        public virtual ColorType ColorType { get; set; }
        public virtual int? Raster { get; set; }
        public virtual Unit RasterUnit { get; set; }
        public virtual Unit RasterPerUnit { get; set; }
        public virtual string Text { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual Belneno.Shared.LegacyModels.Models.Common.BaseCase Case { get; set; }
        public virtual CaseMode CaseMode { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual int? PostId { get; set; }
        public virtual int RowId { get; set; }
        public virtual bool IsPublished
        {
            // Derived from CaseMode alone: true only for CaseMode.Published.
            get { return CaseMode == CaseMode.Published; }
        }
    }
}
