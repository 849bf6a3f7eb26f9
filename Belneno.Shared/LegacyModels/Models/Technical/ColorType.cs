namespace Belneno.Shared.LegacyModels.Models.Technical
{
    /// <summary>
    /// Lookup entry naming a colour scale.
    /// </summary>
    public class ColorType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
