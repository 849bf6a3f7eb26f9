using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;
using System;

namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// One placement a media outlet offers, tied to a shared Position and, optionally, to a
    /// section.
    /// </summary>
    public class MediaPosition
    {
        /// <summary>
        /// Key
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Code { get; set; }
        /// <summary>
        /// Not null, (POSITION)
        /// </summary>
        public virtual int? PositionId { get; set; }
        /// <summary>
        /// Not null, (POSITION)
        /// </summary>
        public virtual Position Position { get; set; }
        /// <summary>
        /// Not null, (MEDIA)
        /// </summary>
        public virtual int? MediaId { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual int? Serial { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? BaseId { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual DateTime ValidFrom { get; set; }
        /// <summary>
        /// Not null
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
        /// IsPublished ignores this date.
        /// </summary>
        public virtual DateTime? Public { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? PostId { get; set; }
        /// <summary>
        /// Separate from Id, which is the documented key.
        /// </summary>
        public virtual int RowId { get; set; }
        /// <summary>
        /// Has no doc comment, unlike MediaId. A null value leaves the placement without a section.
        /// </summary>
        public virtual int? MediaSectionId { get; set; }
        public virtual int? X { get; set; }
        public virtual int? Y { get; set; }
        public virtual Unit XUnit { get; set; }
        public virtual Unit YUnit { get; set; }
        public virtual string Text { get; set; }
        /// <summary>
        /// Depends only on CaseMode, so copying Public or validity dates does not publish a row.
        /// </summary>
        public virtual bool IsPublished { get => CaseMode == CaseMode.Published; }
    }
}
