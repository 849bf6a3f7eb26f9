namespace Belneno.Shared.LegacyModels.Models.Technical
{
    /// <summary>
    /// Lookup entry naming a kind of binding.
    /// </summary>
    public class BindingType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
