/*
 * Role flags with the same names and values as Belneno.Shared.Enums.CustomerRoles.
 */
using System;

namespace Belneno.Shared.LegacyModels.Enums
{
    [Flags]
    public enum CustomerRoles
    {
        Belneno = 1,
        Orvesto = 2,
        Audit = 4,
    }
}
