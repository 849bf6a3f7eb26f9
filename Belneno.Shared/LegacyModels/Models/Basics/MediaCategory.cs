/*
 * Links a media id to a category, with a case mode, validity dates and update stamps.
 */
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;
using System;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class MediaCategory
    {
        public virtual BaseCase Case { get; set; }
        
        public virtual CaseMode CaseMode { get; set; }
        
        public virtual Category Category { get; set; }
        
        public virtual int Id { get; set; }
        
        /// <summary>
        /// Derived and read-only: true only when CaseMode equals CaseMode.Published, so publication
        /// changes through CaseMode.
        /// </summary>
        public virtual bool IsPublished { get => this.CaseMode == CaseMode.Published; }
        
        public virtual string Main { get; set; }
        
        public virtual int MediaId { get; set; }
        
        public virtual DateTime? Public { get; set; }
        
        public virtual int RowId { get; set; }
        
        public virtual DateTime Updated { get; set; }
        
        public virtual int UpdatedBy { get; set; }
        
        public virtual DateTime ValidFrom { get; set; }
        
        /// <summary>
        /// Nullable, unlike ValidFrom, so a row can lack an end date.
        /// </summary>
        public virtual DateTime? ValidTo { get; set; }
    }
}
