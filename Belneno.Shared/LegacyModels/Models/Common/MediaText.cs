/*
 * Models one text of a media, with its validity period, its update stamp and a publishing state
 * read from CaseMode.
 */
using Belneno.Shared.LegacyModels.Enums;
using System;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    public class MediaText
    {
        public virtual BaseCase Case { get; set; }
        public virtual CaseMode CaseMode { get; set; }
        public virtual int Id { get; set; }
        /// <summary>
        /// Computed on each read rather than stored: it is true only while CaseMode equals
        /// Published, so changing CaseMode changes it, and it has no setter.
        /// </summary>
        public virtual bool IsPublished { get => CaseMode == CaseMode.Published; }
        public virtual int MediaId { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual int RowId { get; set; }
        public virtual string Text { get; set; }
        public virtual TextType TextType { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
    }
}
