namespace Belneno.Shared.LegacyModels.Models.Common
{
    /// <summary>
    /// Lookup entry classifying a media text; Code selects texts such as MK or UTFRE.
    /// </summary>
    public class TextType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
