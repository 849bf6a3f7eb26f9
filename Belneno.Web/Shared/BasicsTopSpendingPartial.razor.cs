/*
 * Renders a top-spending table card whose data, loading state and title come from the parent. When
 * the parent binds OnToggleDataDaily, a daily toggle is shown, and each toggle sends a
 * Spending-tagged UpdateTimeCard with IsDaily set.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;
using Belneno.Web.Models.ViewModels;

using System;
using System.Threading.Tasks;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class BasicsTopSpendingPartial
    {
        [Parameter]
        public bool IsLoading { get; set; } = false;
        [Parameter]
        public SpendingTable Table { get; set; } = new();

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public EventCallback<UpdateTimeCard> OnToggleDataDaily { get; set; }

        Models.UpdateTimeCard mediaTimeCard;
        protected override void OnInitialized()
        {
            // Created once here, so every toggle passes the same instance with only IsDaily
            // changed.
            mediaTimeCard = new()
            {
                Card = Enums.ChartCards.Spending
            };
        }

        async Task SetMediaTimeDaily(bool isDaily)
        {
            mediaTimeCard.IsDaily = isDaily;
            await OnToggleDataDaily.InvokeAsync(mediaTimeCard);
        }

        public bool ShowTimeToggle => OnToggleDataDaily.HasDelegate;

        public string CardTitle => String.IsNullOrEmpty(Title) ? "Topp 10 Penningutlägg" : Title;

		/// <summary>
		/// Hidden only after loading finishes with both row sets empty; while loading, the card
		/// stays visible.
		/// </summary>
		public bool IsSpendingTableHidden => !IsLoading && !Table.AnyRows && !Table.AnyFilteredRows;

		/// <summary>
		/// Two columns only when both plain and filtered rows exist; otherwise no size class.
		/// </summary>
		public string? SpendingTableSizeClass => Table.AnyRows && Table.AnyFilteredRows ? "cols-2" : null;
	}
}
