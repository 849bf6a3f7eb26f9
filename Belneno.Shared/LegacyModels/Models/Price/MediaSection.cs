using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;
using System;

namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// One section of a media outlet, with its issue frequency and the weekdays it appears.
    /// </summary>
    public class MediaSection
    {
        /// <summary>
        /// Separate from Id, which is the documented key.
        /// </summary>
        public virtual int RowId { get; set; }
        /// <summary>
        /// Key
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Not null, (SECTION)
        /// </summary>
        public virtual int SectionId { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual Section Section { get; set; }
        /// <summary>
        /// Not null, (MEDIA)
        /// </summary>
        public virtual int? MediaId { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual Section NetSection { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual bool Supplement { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? Serial { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? BaseId { get; set; }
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
        public virtual BaseCase Case { get; set; } // (CASE_CASE)
        /// <summary>
        /// Not null, null
        /// </summary>
        public virtual CaseMode CaseMode { get; set; }
        public virtual DateTime? Public { get; set; }
        /// <summary>
        /// The id and the object are independent properties, and nothing here keeps them in step.
        /// </summary>
        public virtual int? MediaSectionTypeId { get; set; }
        public virtual MediaSectionType MediaSectionType { get; set; }
        /// <summary>
        /// The count and its two units are separate values, and any of them may be null.
        /// </summary>
        public virtual int? Frequency { get; set; }
        public virtual Unit FrequencyUnit { get; set; }
        public virtual Unit FrequencyPeriodUnit { get; set; }
        /// <summary>
        /// Plain bools, so an unset day reads as false rather than unknown.
        /// </summary>
        public virtual bool Monday { get; set; }
        public virtual bool Tuesday { get; set; }
        public virtual bool Wednesday { get; set; }
        public virtual bool Thursday { get; set; }
        public virtual bool Friday { get; set; }
        public virtual bool Saturday { get; set; }
        public virtual bool Sunday { get; set; }
        /// <summary>
        /// Depends only on CaseMode, not on Public or the validity dates.
        /// </summary>
        public virtual bool IsPublished { get => CaseMode == CaseMode.Published; }
    }
}
