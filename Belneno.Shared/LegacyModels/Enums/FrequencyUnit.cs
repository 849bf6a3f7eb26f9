namespace Belneno.Shared.LegacyModels.Enums
{
    /// <summary>
    /// Explicit values; each Description gives the display text, and declaration order does not
    /// matter.
    /// </summary>
    public enum FrequencyUnit
    {
        /// <summary>Utgivning per månad</summary>
        [System.ComponentModel.Description("Utgivning per månad")]
        TimesPerMonth = 77,
        /// <summary>Utgivning per vecka</summary>
        [System.ComponentModel.Description("Utgivning per vecka")]
        TimesPerWeek = 86,
        /// <summary>Uppgift saknas</summary>
        [System.ComponentModel.Description("Uppgift saknas")]
        Missing = 45,
        /// <summary>Utgivning per år</summary>
        [System.ComponentModel.Description("Utgivning per år")]
        TimesPerYear = 197,
        /// <summary>Utgivning per tertial</summary>
        [System.ComponentModel.Description("Utgivning per tertial")]
        TimesPerTertial = 84, // T
        /// <summary>Utgivning per kvartal</summary>
        [System.ComponentModel.Description("Utgivning per kvartal")]
        TimesPerQuarter = 75 // K
    }
}
