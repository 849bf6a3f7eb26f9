namespace Belneno.Shared.LegacyModels.Models.Common
{
    /// <summary>
    /// Lookup entry grouping units of measure.
    /// </summary>
    public class UnitType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
