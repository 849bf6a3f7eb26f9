/*
 * Declares no members, and the models in this document point to it through their Case property.
 */
using Belneno.Shared.LegacyModels.Enums;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    public class BaseCase
    {

    }
}
