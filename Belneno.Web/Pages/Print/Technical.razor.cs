/*
 * Renders the technical-facts page. Initialization builds a request, fetches a technical view
 * model through the technical service, and passes the whole model to a tables partial inside two
 * wrapping divs. Until the fetch completes or fails only a loading card is shown; a failure is
 * reported to the layout and the page renders with the empty initial model.
 */
using Belneno.Shared;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Belneno.Web.Pages.Print;

/// <summary>
/// The four routes differ only in the media-category segment; their values bind by name to the
/// three parameters.
/// </summary>
[Authorize]
[Layout(typeof(OverviewLayout))]
[Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/technical-facts")]
[Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/technical-facts")]
[Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/technical-facts")]
[Route("/{BasePlatform}/{BaseName}/free/{MediaName}/technical-facts")]
public class Technical : PageComponent
{
    private bool isLoading = true;
    private Web.Models.ViewModels.TechnicalVM model = new();

    private OverviewBodyRequest bodyRequest = new();


    [Inject]
    public ITechnicalService TechnicalService { get; set; }

    [Parameter]
    public string BasePlatform { get; set; }
    [Parameter]
    public string BaseName { get; set; }
    [Parameter]
    public string MediaName { get; set; }

    protected override async Task OnInitializedAsync()
    {
        bodyRequest = CreatePageBodyRequest();

        await LoadData();
        // Cleared after LoadData, so the render that happens while the fetch is still pending
        // shows the loading card.
        isLoading = false;
    }
    private async Task LoadData()
    {
        try
        {
            model = await TechnicalService.GetTechnicalBody(bodyRequest);
        }
        catch (Exception exc)
        {
            // The exception goes to the layout for display; model remains the instance created
            // with the field.
            await Layout.AddErrorMessage(exc);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (isLoading)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(loadingBuilder =>
            {
                loadingBuilder.OpenComponent<Loading>(2);
                loadingBuilder.AddAttribute(3, "IsLoading", isLoading);
                loadingBuilder.CloseComponent();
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
}
