/*
 * Variant kinds with explicit values. Declaration order is not numeric order; TsTotal is the
 * highest.
 */
namespace Belneno.Shared.LegacyModels.Enums
{
    public enum CirculationVariant
    {
        TsTotal = 84,
        TsUpplaga = 45,
        DigitalPublication = 68,
        Plus = 80
    }
}
