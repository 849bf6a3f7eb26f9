/*
 * Code-behind for an authorized Blazor component that takes a PrintAdvertisingPriceVM and a
 * loading flag as parameters and works out whether its empty-row status text is hidden.
 */
using Microsoft.AspNetCore.Components;
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class AdvertisingPrintPricePartial
    {
        private string emptyRowStatus = "Information saknas";
        [Parameter]
        public PrintAdvertisingPriceVM Model { get; set; } = new PrintAdvertisingPriceVM();
        [Parameter]
        public bool IsLoading { get; set; }
        /// <summary>
        /// True while loading, when Model is null, or when any ad price groups exist; false only
        /// after loading finishes with a Model that has no price groups.
        /// </summary>
        private bool RowStatusHidden => IsLoading ? true : Model?.AnyAdPriceGroups ?? true;
    }
}
