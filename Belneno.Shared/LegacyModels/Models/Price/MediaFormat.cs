using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;
using System;

namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// One ad format of a media outlet within a section, valid between ValidFrom and ValidTo.
    /// </summary>
    public class MediaFormat
    {
        /// <summary>
        /// RowId is kept apart from Id, which is the documented key, so the two must not be used
        /// interchangeably.
        /// </summary>
        public virtual int RowId { get; set; }
        /// <summary>
        /// Key
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Not null, (FORMAT)
        /// </summary>
        public virtual int? FormatId { get; set; }
        /// <summary>
        /// Null, (FORMAT)
        /// </summary>
        public virtual Format Format { get; set; }
        /// <summary>
        /// Not null, (MEDIA)
        /// </summary>
        public virtual int? MediaId { get; set; }
        /// <summary>
        /// Not null, (MEDIA_SECTION)
        /// </summary>
        public virtual int? MediaSectionId { get; set; }
        /// <summary>
        /// Null, (NET_FORMAT)
        /// </summary>
        public virtual int? NetFormatId { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? Serial { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual decimal? Width { get; set; }
        /// <summary>
        /// Null, (UNIT)
        /// </summary>
        public virtual Unit WidthUnit { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual decimal? Height { get; set; }
        /// <summary>
        /// Null, (UNIT)
        /// </summary>
        public virtual Unit HeightUnit { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? MaxWeight { get; set; }
        /// <summary>
        /// Null, (UNIT)
        /// </summary>
        public virtual Unit WeightUnit { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Text { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual DateTime ValidFrom { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual DateTime? ValidTo { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual DateTime Updated { get; set; }
        /// <summary>
        /// Not null, (USER[ID])
        /// </summary>
        public virtual int UpdatedBy { get; set; }
        /// <summary>
        /// The model only holds this reference and never reads it.
        /// </summary>
        public virtual BaseCase Case { get; set; } // (CASE_CASE)
        /// <summary>
        /// Not null, null
        /// </summary>
        public virtual CaseMode CaseMode { get; set; }
        /// <summary>
        /// Stored date only. IsPublished does not look at it.
        /// </summary>
        public virtual DateTime? Public { get; set; }
        /// <summary>
        /// True only when CaseMode is Published. Setting Public or ValidFrom alone leaves this
        /// false.
        /// </summary>
        public virtual bool IsPublished { get => CaseMode == CaseMode.Published; }
    }
}
