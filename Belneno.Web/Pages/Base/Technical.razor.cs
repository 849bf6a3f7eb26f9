/*
 * Blazor page that shows technical facts for a media on its listed routes. It builds the request
 * body once on initialisation, fetches the view model from the technical service and renders a
 * loading card until that finishes. It then renders a single tables partial. Nothing here fetches
 * again after initialisation.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Belneno.Web.Pages.Base;

[Authorize]
[Layout(typeof(OverviewLayout))]
[Route("/basep/basefr/brand/{MediaName}/technical-facts")]
[Route("/basep/basefr/media-house/{MediaName}/technical-facts")]
[Route("/basep/basefr/owner/{MediaName}/technical-facts")]
[Route("/basep/basefr/package/{MediaName}/technical-facts")]
[Route("/basep/basefr/total-digital/{MediaName}/technical-facts")]
// BASE NAME 
[Route("/brand/{BaseName}/brand/{MediaName}/technical-facts")]
[Route("/brand/{BaseName}/total-digital/{MediaName}/technical-facts")]
[Route("/owner/{BaseName}/owner/{MediaName}/technical-facts")]
[Route("/package/{BaseName}/package/{MediaName}/technical-facts")]
[Route("/media-house/{BaseName}/media-house/{MediaName}/technical-facts")]
public class Technical : PageComponent
{
    /// <summary>
    /// Cleared only in OnInitializedAsync, after LoadData returns, whether or not the load failed.
    /// </summary>
    private bool isLoading = true;

    #region VMs
    private TechnicalVM model = new TechnicalVM();
    #endregion

    #region Parameters
    [Parameter] public string? BasePlatform { get; set; }
    [Parameter] public string? BaseName { get; set; }
    [Parameter] public string? MediaName { get; set; }
    #endregion

    #region Services
    [Inject] public ITechnicalService TechnicalService { get; set; } = null!;
    #endregion

    #region Body
    private OverviewBodyRequest bodyRequest = new OverviewBodyRequest();
    #endregion

    #region OnInitialized
    protected override async Task OnInitializedAsync()
    {
        // Populate body
        bodyRequest = CreatePageBodyRequest();

        // Load Data
        await LoadData();

        // Hide loading
        isLoading = false;
    }
    #endregion


    #region Load Data

    private async Task LoadData()
    {
        try
        {
            // On failure the field keeps the empty TechnicalVM from its initialiser, and the
            // tables partial still receives that model.
            model = await TechnicalService.GetTechnicalBody(bodyRequest);
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }
    }

   
    #endregion

    #region Render
    /// <summary>
    /// The early return keeps the tables partial from rendering before the load attempt has
    /// finished.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (isLoading)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Loading>(2);
                content.AddAttribute(3, "IsLoading", isLoading);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "overview-content");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "layout-section mt-5");

        builder.OpenComponent<TechnicalTablesPartial>(8);
        builder.AddAttribute(9, "Model", model);
        builder.AddAttribute(10, "IsLoading", isLoading);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion

}
