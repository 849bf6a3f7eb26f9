using Belneno.Shared.Models;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Pages.PoddIndex;

/// <summary>
/// A podcast's page: its reach and streams over the chosen weeks, and what its RSS feed tells.
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(PodOverviewLayout))]
[Route("/poddindex/podcast/{Id:guid}")]
public partial class Podcast : PodPage<PodVM>
{
    protected override string Kind => "podcast";

    protected override Task<PodVM?> Fetch()
    {
        filter.Id = Id;
        return PodService.GetPodVM(filter);
    }

    protected override Task<FileResult?> ExportFile(bool isFiltered) => PodService.Export(isFiltered, filter);
}
