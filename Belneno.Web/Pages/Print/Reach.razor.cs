/*
 * Renders the print reach page. Initialization builds a request, fetches a reach view model
 * through the common service and copies the model's IsHiddenByDefault flag into isHidden.
 * Rendering then takes one of three branches in order: a loading card, a collapsed card with a
 * button while isHidden is set, or else the information partial together with the reach chart and
 * table. Clicking the button runs ShowForced, which clears isHidden so the following render shows
 * the full content.
 */
using Belneno.Shared;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Enums;
using Belneno.Web.Services;
using Belneno.Web.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Belneno.Web.Pages.Print;

[Authorize]
[Layout(typeof(OverviewLayout))]
[Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/reach")]
[Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/reach")]
[Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/reach")]
[Route("/{BasePlatform}/{BaseName}/free/{MediaName}/reach")]
public class Reach : PageComponent
{
    private bool isLoading = true;
    private Web.Models.ViewModels.ReachVM model = new();

    private OverviewBodyRequest bodyRequest = new();

    /// <summary>
    /// Flag for hidden widget (hidden by default)
    /// </summary>
    private bool isHidden = false;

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
        bodyRequest = CreatePageBodyRequest();

        await LoadData();
        isLoading = false;
    }

    private async Task LoadData()
    {
        // For easier debugging
        if(IsDebugging)
        {
            // Without the try block, a fetch exception propagates out of initialization instead of
            // becoming a layout error message.
            model = await CommonService.GetPrintReachBody<Web.Models.ViewModels.ReachVM>(bodyRequest);
            isHidden = model.IsHiddenByDefault;
        }
        else
        {
            try
            {
                model = await CommonService.GetPrintReachBody<Web.Models.ViewModels.ReachVM>(bodyRequest);
                // Set only after a successful fetch; on failure isHidden keeps its false default,
                // so the full content renders with the empty initial model.
                isHidden = model.IsHiddenByDefault;
            }
            catch (Exception exc)
            {
                // The exception is shown through the layout; model stays the instance created with
                // the field.
                await Layout.AddErrorMessage(exc);
            }
        }

    }

    /// <summary>
    /// Show information forced.
    /// </summary>
    public void ShowForced()
    {
        // Clearing the flag is enough to reveal the content, because the click callback re-renders
        // the component after this runs.
        isHidden = false;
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

        // Checked after the loading branch, so the collapsed card only appears once data has
        // arrived.
        if (isHidden)
        {
            builder.OpenComponent<Card>(4);
            builder.AddAttribute(5, "Background", Background.Light);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(hiddenBuilder =>
            {
                hiddenBuilder.OpenElement(7, "button");
                hiddenBuilder.AddAttribute(8, "class", "text-btn");
                // Creating the callback with this as receiver makes Blazor re-render the component
                // after ShowForced returns.
                hiddenBuilder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowForced));
                hiddenBuilder.AddMarkupContent(10, "Klicka här för att se data från tidigare år");
                hiddenBuilder.CloseElement();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "overview-content");

        builder.OpenComponent<InfoCommentPartial>(13);
        builder.AddAttribute(14, "Model", model.InformationPartial);
        builder.CloseComponent();

        builder.OpenComponent<PrintReachPartial>(16);
        builder.AddAttribute(17, "Chart", model.ReachChart);
        builder.AddAttribute(18, "Table", model.ReachTable);
        builder.AddAttribute(19, "IsLoading", isLoading);
        builder.CloseComponent();

        builder.CloseElement();
    }

}
