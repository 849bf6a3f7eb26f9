namespace Belneno.Shared.Enums;

/// <summary>
/// The reach period a search route asks for; the lower-case names are written into the "time"
/// query value as they are.
/// </summary>
public enum TimePeriods
{
    daily,
    weekly
}
