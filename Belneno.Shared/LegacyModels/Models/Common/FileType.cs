using Belneno.Shared.LegacyModels.Enums;
using System;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    /// <summary>
    /// Describes one file type by extension. Each row carries its own validity period and
    /// Updated/UpdatedBy audit fields.
    /// </summary>
    public class FileType
    {
        /// <summary>
        /// Extension and Name are documented as required. Description, Compressing, Image and Text
        /// may be null.
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Extension { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Description { get; set; }
        /// <summary>
        /// Null, see FILE_TYPE_Compressing
        /// </summary>
        public virtual string Compressing { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Image { get; set; }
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
        /// Null
        /// </summary>
        public virtual string Text { get; set; }
    }
}
