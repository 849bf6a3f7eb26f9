/*
 * Code-behind for an authorized Blazor component that takes an AdvertisingInformationVM and a
 * loading flag as parameters and works out whether its empty-row status text is hidden.
 */
using Microsoft.AspNetCore.Components;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class AdvertisingPrintInformationPartial
    {
        private string emptyRowStatus = "Information saknas";
        [Parameter]
        public AdvertisingInformationVM Model { get; set; } = new AdvertisingInformationVM();
        [Parameter]
        public bool IsLoading { get; set; }
        /// <summary>
        /// True while loading, when Model is null, or when Model has rows; false only after loading
        /// finishes with a Model that reports no rows.
        /// </summary>
        private bool RowStatusHidden => IsLoading ? true : Model?.AnyRows ?? true;
    }
}
