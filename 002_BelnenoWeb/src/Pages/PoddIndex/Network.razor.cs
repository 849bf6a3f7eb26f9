using Belneno.Shared.Models;
using Belneno.Web.Models.Queries;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Pages.PoddIndex;

/// <summary>
/// A publicist's page: its reach and streams over the chosen weeks, and its podcasts in them.
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(PodOverviewLayout))]
[Route("/poddindex/network/{Id:guid}")]
public partial class Network : PodPage<PodNetworkVM>
{
    protected override string Kind => "network";

    protected override Task<PodNetworkVM?> Fetch()
    {
        var query = new PodFilterQuery().ToApiModel();
        query.NetworkId = Id;
        query.FromWeek = filter.FromWeek;
        query.FromYear = filter.FromYear;
        query.ToWeek = filter.ToWeek;
        query.ToYear = filter.ToYear;
        return PodService.GetPodNetworkVM(query);
    }

    protected override Task<FileResult?> ExportFile(bool isFiltered) => PodService.Export(isFiltered, new PodFilterQuery
    {
        Networkid = Id.ToString(),
        Week = filter.FromWeek?.ToString(),
        Year = filter.FromYear?.ToString()
    });
}
