namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// Lookup entry naming a kind of media section.
    /// </summary>
    public class MediaSectionType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
