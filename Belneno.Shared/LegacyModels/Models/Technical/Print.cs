/*
 * Describes the print setup of a media item by MediaId, optionally tied to a MediaSectionId. It
 * holds publication, setting, printing, binding and color types; MaxRaster and MaxRasterColor,
 * each with two units; a color count; an optional Supplement flag; note text; a ValidFrom/ValidTo
 * pair; edit stamps; and a Case with its CaseMode.
 */
using System;
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class Print
    {
        public virtual int Id { get; set; }
        public virtual int MediaId { get; set; }
        public virtual PublicationType PublicationType { get; set; }
        public virtual SettingType SettingType { get; set; }
        public virtual PrintingType PrintingType { get; set; }
        public virtual int? MaxRaster { get; set; }
        public virtual Unit MaxRasterUnit { get; set; }
        public virtual Unit MaxRasterPerUnit { get; set; }
        public virtual int? MaxRasterColor { get; set; }
        public virtual Unit MaxRasterColorUnit { get; set; }
        public virtual Unit MaxRasterColorPerUnit { get; set; }
        public virtual BindingType BindingType { get; set; }
        public virtual int? Colors { get; set; }
        public virtual ColorType ColorType { get; set; }
        /// <summary>
        /// Nullable, so a Print can leave this flag unset, which is distinct from false.
        /// </summary>
        public virtual Boolean? Supplement { get; set; }
        public virtual string Text { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual BaseCase Case { get; set; }
        public virtual CaseMode CaseMode { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual int? PostId { get; set; }
        public virtual int RowId { get; set; }
        public virtual int? MediaSectionId { get; set; }

        public virtual bool IsPublished
        {
            // Read-only and recomputed from CaseMode on each access: true only for
            // CaseMode.Published.
            get { return CaseMode == CaseMode.Published; }
        }
    }
}
