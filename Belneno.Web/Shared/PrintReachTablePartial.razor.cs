using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared;

/// <summary>
/// Declares no members of its own; only the authorization attribute applies.
/// </summary>
[Authorize]
public partial class PrintReachTablePartial : ComponentBase
    {
    }
