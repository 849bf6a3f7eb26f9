/*
 * Case states with explicit, non-sequential numeric values, which must stay as they are.
 */
namespace Belneno.Shared.LegacyModels.Enums
{
    public enum CaseMode
    {
        Add = 65,
        Delete = 68,
        Published = 45,
        Update = 85
    }
}
