/*
 * Decides from the loading state and model flags whether the media and filtered doughnut chart
 * cards are hidden.
 */
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Shared;

[Authorize]
public partial class PrintBasicsReachChartsPartial
{
    [Parameter]
    public bool IsLoading { get; set; }

    [Parameter]
    public PlatformBasicsVM Model { get; set; } = new PlatformBasicsVM();

    /// <summary>
    /// A null Model makes the comparison false, so the card stays shown, as it does while loading.
    /// </summary>
    private bool IsMediaChartCardHidden => !IsLoading && Model?.AnyMediaDoughnutDatapoints == false;
    private bool IsFilteredChartCardHidden => !IsLoading && Model?.AnyFilteredDoughnutDatapoints == false;
}
