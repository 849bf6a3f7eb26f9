/*
 * Lookup record naming a delivery type by code and display name, with edit stamps;
 * MediaDeliveryType points to one.
 */
using System;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class DeliveryType
    {
        public virtual int Id { get; set; }
        public virtual String Code { get; set; }
        public virtual String Name { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
    }
}
