/*
 * Holds the state for a reach table card: whether there are any rows, whether any row has page
 * views, and whether the card is hidden.
 */
using Microsoft.AspNetCore.Authorization;
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class DigitalReachTablePartial : ComponentBase
    {
        [Parameter]
        public IList<ReachTableRow> ReachTableRows { get; set; }
        [Parameter]
        public bool IsLoading { get; set; }

        private bool AnyReachTableRows
            => ReachTableRows?.Any() is true;
        private bool AnyReachTablePageViews
            => ReachTableRows?.Any(x => x.PageViews != null) is true;
        /// <summary>
        /// Hidden only when not loading and the rows are null or empty.
        /// </summary>
        private bool IsReachTableCardHidden
            => !IsLoading && !AnyReachTableRows;
    }
}
