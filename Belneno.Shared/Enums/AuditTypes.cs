/*
 * Three audit kinds, each with a Swedish display label in its Description attribute.
 */
using System.ComponentModel;

namespace Belneno.Shared.Enums;

public enum AuditTypes
{
    [Description("Räckvidd")]
    Reach,
    [Description("Upplaga")]
    Circulation,
    [Description("Webbstatistik")]
    SiteTraffic
}
