/*
 * Renders the household-coverage page for one media title. On first initialization it builds a
 * request, fetches a household view model through the common service, and then draws an
 * information partial, a heatmap card of map nodes and a table partial. Until the fetch has
 * finished or failed, the isLoading flag limits rendering to a loading card. A failed fetch is
 * reported to the layout and leaves the model as the empty instance created with the field.
 */
using Belneno.Shared;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Enums;
using Belneno.Web.Models;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Belneno.Web.Pages.Print;

/// <summary>
/// The four routes differ only in the media-category segment and all lead to this component; their
/// route values bind by name to the BasePlatform, BaseName and MediaName parameters.
/// </summary>
[Authorize]
[Layout(typeof(OverviewLayout))]
[Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/household-coverage")]
[Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/household-coverage")]
[Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/household-coverage")]
[Route("/{BasePlatform}/{BaseName}/free/{MediaName}/household-coverage")]
public class Household : PageComponent
{
    /// <summary>
    /// Starts true because Blazor renders once while OnInitializedAsync is still awaiting, and that
    /// render must show the loading card instead of the unfilled model.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Created non-null so the page can still render after a failed fetch, since LoadData replaces
    /// it only on success.
    /// </summary>
    private Web.Models.ViewModels.HouseholdVM model = new();

    private OverviewBodyRequest bodyRequest = new();

    [Inject]
    public ICommonService CommonService { get; set; }
    [Parameter]
    public string BasePlatform { get; set; }
    [Parameter]
    public string BaseName { get; set; }
    [Parameter]
    public string MediaName { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Must run before LoadData, which sends whatever bodyRequest holds at the time of the
        // call.
        bodyRequest = CreatePageBodyRequest();
        await LoadData();
        // Cleared after LoadData returns, including when its fetch failed and was caught, so the
        // next render builds the full page.
        isLoading = false;
    }

    private async Task LoadData()
    {
        try
        {
            model = await CommonService.GetHouseholdBody(bodyRequest);
        }
        catch (Exception exc)
        {
            // The service exception is handed to the layout for display instead of escaping
            // initialization; model keeps its previous value.
            await Layout.AddErrorMessage(exc);
        }
    }

    /// <summary>
    /// The map card is hidden unless the model exists and AnyActiveMapNodes is exactly true; a null
    /// model or any other flag value hides it.
    /// </summary>
    bool IsMapCardHidden => model?.AnyActiveMapNodes != true;

    /// <summary>
    /// True only when the map card is shown and AnyTsTableRows is exactly false; a null flag leaves
    /// this false.
    /// </summary>
    bool IsEmptyMapCardHidden => !IsMapCardHidden && model?.AnyTsTableRows == false;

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

        // Sequence numbers are literal and fixed per source position so Blazor's diffing can match
        // frames between renders; keep them constant and unique when editing, and don't compute
        // them.
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "overview-content");

        builder.OpenComponent<InfoCommentPartial>(6);
        builder.AddAttribute(7, "Model", model.InformationPartial);
        builder.CloseComponent();

        builder.OpenComponent<Card>(9);
        builder.AddAttribute(10, "Size", Size.Large);
        builder.AddAttribute(11, "Background", Background.Light);
        builder.AddAttribute(12, "Class", "mt-5 mr-3 ml-3");
        // The card stays in the tree and is toggled through its Hidden parameter instead of being
        // left out.
        builder.AddAttribute(13, "Hidden", IsMapCardHidden);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(15);
            cardBuilder.AddAttribute(16, "Class", "mr-4 d-flex justify-content-between");
            cardBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenElement(18, "div");
                headerBuilder.AddAttribute(19, "class", "header--left");
                headerBuilder.AddMarkupContent(20, "Hushållstäckning ");
                headerBuilder.AddContent(21, model.CurrentPeriod);
                headerBuilder.OpenComponent<Loading>(23);
                headerBuilder.AddAttribute(24, "IsLoading", isLoading);
                headerBuilder.AddAttribute(25, "Class", "ml-3");
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();

                headerBuilder.OpenElement(27, "div");
                headerBuilder.AddAttribute(28, "class", "header--right");
                headerBuilder.OpenComponent<Info>(29);
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();
            }));
            cardBuilder.CloseComponent();

            cardBuilder.OpenComponent<CardBody>(31);
            cardBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(bodyBuilder =>
            {
                bodyBuilder.OpenElement(33, "div");
                bodyBuilder.AddAttribute(34, "style", "display: flex; justify-content: center; align-items: center; position: relative;");
                bodyBuilder.OpenComponent<Heatmap>(35);
                bodyBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(mapBuilder =>
                {
                    mapBuilder.OpenComponent<Loop<HeatmapNodeModel>>(37);
                    // The cast matches the Loop component's Items parameter type; the child
                    // fragment then renders one HeatmapNode per item, passing the item as Region.
                    mapBuilder.AddAttribute(38, "Items", (IEnumerable<HeatmapNodeModel>)model.MapNodes);
                    mapBuilder.AddAttribute(39, "ChildContent", (RenderFragment<HeatmapNodeModel>)(item => nodeBuilder =>
                    {
                        nodeBuilder.OpenComponent<HeatmapNode>(40);
                        nodeBuilder.AddAttribute(41, "Region", item);
                        nodeBuilder.CloseComponent();
                    }));
                    mapBuilder.CloseComponent();
                }));
                bodyBuilder.CloseComponent();
                bodyBuilder.CloseElement();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<HouseholdTsTablePartial>(43);
        builder.AddAttribute(44, "Model", model);
        builder.AddAttribute(45, "IsLoading", isLoading);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
