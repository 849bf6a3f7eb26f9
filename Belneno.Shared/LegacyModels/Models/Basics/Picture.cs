/*
 * Stores a picture for a media item: the raw bytes with content type, extension, file name and
 * pixel size. It also carries a case mode, validity dates and update stamps, like the media
 * category rows.
 */
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;
using System;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class Picture
    {
        public virtual BaseCase Case { get; set; }
        
        public virtual CaseMode CaseMode { get; set; }
        
        public virtual string ContentType { get; set; }
        
        public virtual string Extension { get; set; }
        
        public virtual string FileName { get; set; }
        
        public virtual int Height { get; set; }
        
        public virtual int Id { get; set; }
        
        /// <summary>
        /// Derived and read-only: true only when CaseMode is CaseMode.Published.
        /// </summary>
        public virtual bool IsPublished { get => this.CaseMode == CaseMode.Published; }
        
        public virtual int MediaId { get; set; }
        
        public virtual int Length { get; set; }
        
        /// <summary>
        /// Holds the image bytes themselves. Nothing here ties Length, Width or Height to this
        /// array, so whoever fills the object must keep them in step.
        /// </summary>
        public virtual byte[] PictureData { get; set; }
        
        public virtual PictureType PictureType { get; set; }
        
        public virtual DateTime? Public { get; set; }
        
        public virtual int RowId { get; set; }
        
        public virtual string Text { get; set; }
        
        public virtual DateTime Updated { get; set; }
        
        public virtual int UpdatedBy { get; set; }
        
        public virtual DateTime ValidFrom { get; set; }
        
        public virtual DateTime? ValidTo { get; set; }
        
        public virtual int Width { get; set; }
    }
}
