namespace Belneno.Shared.LegacyModels.Enums
{
    /// <summary>
    /// Explicit values; changing one changes what an existing stored value maps to.
    /// </summary>
    public enum CirculationType
    {
        Missing = 45,
        MapspotsIntensity = 65, // A
        Gross = 66, // B
        External = 69, // E
        Internal = 73, // I
        InternalQuick = 74, // J
        PressSubsidised = 80, // P
        Quick = 83, // S
        Temporary = 84, // T
    }
}
