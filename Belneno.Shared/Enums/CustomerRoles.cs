/*
 * Role flags are powers of two and combine with bitwise OR, e.g. Orvesto | Audit = 6.
 */
using System;

namespace Belneno.Shared.Enums
{
    [Flags]
    public enum CustomerRoles
    {
        Belneno = 1,
        Orvesto = 2,
        Audit = 4,
    }
}
