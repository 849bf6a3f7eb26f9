namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// Lookup entry naming a section that media sections belong to.
    /// </summary>
    public class Section
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
