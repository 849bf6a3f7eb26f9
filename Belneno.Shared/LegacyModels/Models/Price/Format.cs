namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// Lookup entry naming an ad format.
    /// </summary>
    public class Format
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
