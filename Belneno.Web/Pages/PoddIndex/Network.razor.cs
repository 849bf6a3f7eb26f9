using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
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

    protected override Task<PodNetworkVM?> Fetch() => PodService.GetPodNetworkVM(Query());

    /// <summary>The filtered export covers the chosen weeks, as the table does; the other every week.</summary>
    protected override Task<FileResult?> ExportFile(bool isFiltered) =>
        PodService.Export(isFiltered ? Query() : new PodFilterQuery { Networkid = Id.ToString() }.ToApiModel());

    /// <summary>The publicist's podcasts in the chosen weeks.</summary>
    private SearchPodRequest Query()
    {
        var query = new PodFilterQuery().ToApiModel();
        query.NetworkId = Id;
        query.FromWeek = filter.FromWeek;
        query.FromYear = filter.FromYear;
        query.ToWeek = filter.ToWeek;
        query.ToYear = filter.ToYear;
        return query;
    }
}
