namespace Belneno.Shared.LegacyModels.Models.Technical
{
    /// <summary>
    /// Lookup entry naming a kind of setting.
    /// </summary>
    public class SettingType
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
    }
}
