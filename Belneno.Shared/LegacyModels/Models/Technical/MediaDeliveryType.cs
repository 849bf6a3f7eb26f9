/*
 * Links a media item, by MediaId, to a DeliveryType together with the user name, password, email,
 * FTP, capacity and free-text values for that delivery. It also holds a ValidFrom/ValidTo pair in
 * which ValidTo may be null, edit stamps, and a Case with its CaseMode.
 */
using System;
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class MediaDeliveryType
    {
        public virtual int Id { get; set; }
        public virtual int MediaId { get; set; }
        public virtual Belneno.Shared.LegacyModels.Models.Technical.DeliveryType DeliveryType { get; set; }
        public virtual String UserName { get; set; }
        public virtual String Password { get; set; }
        public virtual String Email { get; set; }
        public virtual String Ftp { get; set; }
        public virtual String Text { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual BaseCase Case { get; set; }
        public virtual CaseMode CaseMode { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual int RowId { get; set; }
        public virtual string Capacity { get; set; }
        public virtual int? PostId { get; set; }

        public virtual bool IsPublished
        {
            // True only when CaseMode equals CaseMode.Published, so this flag follows CaseMode and
            // cannot be set on its own.
            get { return CaseMode == CaseMode.Published; }
        }
    }
}
