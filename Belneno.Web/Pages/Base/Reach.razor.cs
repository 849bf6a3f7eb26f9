/*
 * Blazor page that shows reach data on package and total-digital routes. Initialisation builds the
 * request body, fixes its time to weekly and loads the view model through the common service. The
 * render tree shows a loading card until that load finishes. Package pages get the print reach
 * partial and other pages get the digital one, which can call back with a time card to change the
 * body's time and reload. The page does not listen for navigation, so after initialisation it
 * reloads only when that callback fires.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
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
[Route("/{BasePlatform}/{BaseName}/package/{MediaName}/reach")]
[Route("/{BasePlatform}/{BaseName}/total-digital/{MediaName}/reach")]
public class Reach : PageComponent
{
    private bool isLoading = true;
    #region VMs
    private ReachVM model = new ReachVM();
    #endregion

    #region Parameters
    [Parameter] public string? BasePlatform { get; set; }
    [Parameter] public string? BaseName { get; set; }
    [Parameter] public string? MediaName { get; set; }
    #endregion

    #region Services
    [Inject] public ICommonService CommonService { get; set; } = null!;
    #endregion

    #region Body
    private OverviewBodyRequest bodyRequest = new OverviewBodyRequest();
    #endregion

    #region OnInitialized
    protected override async Task OnInitializedAsync()
    {
        // Populate body
        bodyRequest = CreatePageBodyRequest();
        // This is the period used before any toggle, and the toggle later overwrites it with the
        // card's time.
        bodyRequest.Time = "weekly";

        // Load Data
        await LoadData();

        // Hide loading
        isLoading = false;
    }
    #endregion

    #region Load Data

    private async Task LoadData()
    {
        // While debugging, the call is made outside the try, so a service exception propagates
        // instead of becoming a layout error message.
        if (IsDebugging)
        {
            model = await CommonService.GetDigitalReachBody<ReachVM>(bodyRequest);
            return;
        }

        try
        {
            model = await CommonService.GetDigitalReachBody<ReachVM>(bodyRequest);
        }
        catch (Exception ex)
        {
            // Outside debugging, errors go to the layout and model keeps its previous value.
            await Layout.AddErrorMessage(ex);
        }
    }

    /// <summary>
    /// Uses the layout's loading indicator instead of isLoading, so this page's own render tree
    /// does not switch to the loading card during the reload.
    /// </summary>
    private async Task ToggleDataDaily(UpdateTimeCard card)
    {
        Layout.SetLoading(true);

        bodyRequest.Time = card.Time;

        await LoadData();

        Layout.SetLoading(false);
    }

    /// <summary>
    /// True when the media platform, the third path segment, is "package". For example,
    /// /basep/basefr/package/y/reach is true, but /brand/x/total-digital/y/reach shows the digital
    /// partial.
    /// </summary>
    private bool IsPackagePage => NavigationManager.PathAtEquals(2, "package");
    #endregion

    #region Render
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

        builder.OpenComponent<InfoCommentPartial>(6);
        builder.AddAttribute(7, "Model", model.InformationPartial);
        builder.CloseComponent();

        if (IsPackagePage)
        {
            builder.OpenComponent<PrintReachPartial>(8);
            builder.AddAttribute(9, "Chart", model.ReachChart);
            builder.AddAttribute(10, "Table", model.ReachTable);
            builder.AddAttribute(11, "IsLoading", isLoading);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<DigitalReachPartial>(12);
            builder.AddAttribute(13, "Chart", model.ReachChart);
            builder.AddAttribute(14, "Table", model.ReachTable);
            // Only the digital partial gets the time callback, so the print branch has no way to
            // change the period.
            builder.AddAttribute(15, "OnToggleDataDaily", EventCallback.Factory.Create<UpdateTimeCard>(this, ToggleDataDaily));
            builder.AddAttribute(16, "IsLoading", isLoading);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
    #endregion
}
