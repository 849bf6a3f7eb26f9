/*
 * Lookup record for a printing type with a code, display name, optional Serial and edit stamps;
 * Print references one through its PrintingType property.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class PrintingType
    {
        public virtual int Id { get; set; }
        public virtual String Code { get; set; }
        public virtual String Name { get; set; }
        public virtual int? Serial { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual int? PostId { get; set; }
    }
}
