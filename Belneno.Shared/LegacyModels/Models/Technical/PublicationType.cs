namespace Belneno.Shared.LegacyModels.Models.Technical
{
    /// <summary>
    /// Lookup entry naming a kind of publication.
    /// </summary>
    public class PublicationType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
