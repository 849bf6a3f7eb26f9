/*
 * Picture kinds with explicit values 0 to 4 and Swedish display labels; Unknown is 0 and therefore
 * the default.
 */
namespace Belneno.Shared.LegacyModels.Enums
{
    public enum PictureType
    {
        [System.ComponentModel.Description("Okänd")]
        Unknown = 0,
        [System.ComponentModel.Description("Logotyp")]
        Logotype = 1,
        [System.ComponentModel.Description("Omslag")]
        Cover = 2,
        [System.ComponentModel.Description("Foto")]
        Photo = 3,
        [System.ComponentModel.Description("Banderoll")]
        Banner = 4
    }
}
