using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;

namespace Belneno.Web.Shared
{
    /// <summary>
    /// Interaction logic for <see cref="Skeleton"/>.
    /// </summary>
    [Authorize]
    public partial class Skeleton
    {
        /// <summary>
        /// The child elements of the skeleton card.
        /// </summary>
        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Value set as the class of the skeleton card element.
        /// </summary>
        [Parameter] public string Class { get; set; }

        /// <summary>
        /// A value indicating whether the skeleton card is visible.
        /// </summary>
        [Parameter] public bool IsVisible { get; set; }
    }
}
