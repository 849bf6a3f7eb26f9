namespace Belneno.Shared.LegacyModels.Models.Common
{
    /// <summary>
    /// Lookup entry naming a kind of paper.
    /// </summary>
    public class PaperType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
