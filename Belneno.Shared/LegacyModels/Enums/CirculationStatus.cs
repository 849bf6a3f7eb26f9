/*
 * Circulation statuses with the explicit numeric values 45, 79 and 80.
 */
namespace Belneno.Shared.LegacyModels.Enums
{
    public enum CirculationStatus
    {
        Original = 45,
        Recalculated = 79, // (unique) O
        Mapspots = 80
    }
}
