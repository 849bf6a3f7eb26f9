/*
 * Describes a unit of measure by its code, its names, an optional serial and an optional long
 * standard factor, classed by UnitType and stamped with its last update.
 */
using Belneno.Shared.LegacyModels.Enums;
using System;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    public class Unit
    {
        public virtual string Code { get; set; }
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
        public virtual int? Serial { get; set; }
        public virtual string ShortName { get; set; }
        public virtual long? StandardFactor { get; set; }
        public virtual UnitType UnitType { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
    }
}
