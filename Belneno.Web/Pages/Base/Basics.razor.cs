/*
 * Blazor page that shows a media's basics overview on several route shapes. On initialisation it
 * subscribes to location changes, builds a request body and loads the view model through the
 * common service. Navigating to a listed media platform rebuilds the body and reloads, while the
 * daily/weekly toggle changes only the body's time before reloading. The hand-built render tree
 * shows a loading card until the first load finishes. After that it shows a main column of
 * partials and, except on total-digital pages, an aside. Dispose removes the location handler, so
 * the page keeps reacting to navigation until it is disposed.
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
// BASE PLATFORM
[Route("/basep/basefr/brand/{MediaName}/basics")]
[Route("/basep/basefr/media-house/{MediaName}/basics")]
[Route("/basep/basefr/owner/{MediaName}/basics")]
[Route("/basep/basefr/package/{MediaName}/basics")]
[Route("/basep/basefr/total-digital/{MediaName}/basics")]
// BASE NAME 
[Route("/brand/{BaseName}/brand/{MediaName}/basics")]
[Route("/brand/{BaseName}/total-digital/{MediaName}/basics")]
[Route("/owner/{BaseName}/owner/{MediaName}/basics")]
[Route("/package/{BaseName}/package/{MediaName}/basics")]
[Route("/media-house/{BaseName}/media-house/{MediaName}/basics")]
[Route("/total-digital/{BaseName}/total-digital/{MediaName}/basics")]
public class Basics : PageComponent, IDisposable
{
    /// <summary>
    /// Starts true so the first render shows only the loading card until OnInitializedAsync has
    /// finished.
    /// </summary>
    private bool isLoading = true;
    #region VMs
    private BaseBasicsVM model = new BaseBasicsVM();
    /// <summary>
    /// True only while a daily/weekly toggle reloads. During that time the chart and table partials
    /// are swapped for a loading card, and the rest of the page stays rendered.
    /// </summary>
    private bool isForcedRefresh;
    #endregion

    #region Parameters
    [Parameter] public string? BaseName { get; set; }
    [Parameter] public string? MediaName { get; set; }
    #endregion

    #region Services
    [Inject] public ICommonService CommonService { get; set; } = null!;
    #endregion

    #region Queries & Paths
    /// <summary>
    /// Path segment index used by IsTotalDigitalPage. For /brand/x/total-digital/y/basics, that
    /// segment is "total-digital".
    /// </summary>
    private int mediaPlatformPathIndex = 2;

    #endregion

    #region Body
    private OverviewBodyRequest bodyRequest = new OverviewBodyRequest();
    #endregion

    #region OnInitialized
    protected override void OnInitialized()
    {
        // Removed again in Dispose. This handler is not a Blazor event callback, so it has to call
        // StateHasChanged itself to re-render.
        NavigationManager.LocationChanged += LocationChanged;
        // Built here, before OnInitializedAsync runs, because LoadData sends this body.
        bodyRequest = CreatePageBodyRequest();
    }
    protected override async Task OnInitializedAsync()
    {
        await LoadData();
        isLoading = false;
    }
    #endregion

    #region Event Listener

    /// <summary>
    /// Reloads only when the platform segment is one of the five listed values, and other
    /// navigations are ignored. The body is replaced by a fresh one from CreatePageBodyRequest, so
    /// a time set earlier by the toggle is not carried over.
    /// </summary>
    protected async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        if (NavigationManager.PathAtEquals(2, "brand", "media-house", "owner", "package", "total-digital"))
        {
            // Show loading
            isLoading = true;
            // This first re-render shows the loading card before the awaited load, and the second
            // one shows the new data.
            StateHasChanged();

            // Populate body
            bodyRequest = CreatePageBodyRequest();

            // Load Data
            await LoadData();

            // Hide loading
            isLoading = false;
            StateHasChanged();
        }
    }
    #endregion


    #region Load Data

    private async Task LoadData()
    {
        try
        {
            // If the call throws, model keeps its previous value, so the page renders either the
            // last loaded data or the empty initial view model.
            model = await CommonService.GetBaseBasicsBody<BaseBasicsVM>(bodyRequest);

        }
        catch (NullReferenceException ex)
        {
            // A null reference gets an extra media-specific message as well as the exception,
            // while any other exception gets only the exception message.
            Layout.AddErrorMessage("Could not retrieve information associated with the provided media");
            await Layout.AddErrorMessage(ex);
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }

    }

    /// <summary>
    /// Called by BaseBasicsNumbersPartial through its callback, where true selects "daily" and
    /// false "weekly". Because the callback was created with this page as receiver, Blazor
    /// re-renders the page at the first await and again at the end. That shows the loading card and
    /// then the data, with no explicit StateHasChanged.
    /// </summary>
    private async Task ToggleDataDaily(bool isDaily)
    {
        // Show Loading
        isForcedRefresh = true;

        bodyRequest.Time = isDaily ? "daily" : "weekly";

        // Load Data
        await LoadData();

        // Hide Loading
        isForcedRefresh = false;
    }



    #endregion

    #region Helpers
    /// <summary>
    /// When true, the render tree leaves out both aside partials.
    /// </summary>
    private bool IsTotalDigitalPage => NavigationManager.PathAtContains(mediaPlatformPathIndex, "total-digital");
    #endregion
    public void Dispose() => NavigationManager.LocationChanged -= LocationChanged;

    #region Render
    /// <summary>
    /// Sequence numbers are fixed literals for each call site, as Blazor's diffing expects. A new
    /// node needs its own unused number, and existing numbers should not be reordered.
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
        builder.AddAttribute(5, "class", "overview-content d-flex justify-content-between");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "overview-content--main");

        builder.OpenComponent<InfoCommentPartial>(8);
        builder.AddAttribute(9, "Model", model.InformationPartial);
        builder.CloseComponent();

        builder.OpenComponent<BaseBasicsNumbersPartial>(10);
        builder.AddAttribute(11, "Model", model);
        builder.AddAttribute(12, "OnToggleDataDaily", EventCallback.Factory.Create<bool>(this, ToggleDataDaily));
        builder.AddAttribute(13, "IsLoading", isLoading);
        builder.CloseComponent();

        builder.OpenComponent<BaseBasicsOverviewPartial>(14);
        builder.AddAttribute(15, "Model", model);
        builder.AddAttribute(16, "IsLoading", isLoading);
        builder.CloseComponent();

        if (isForcedRefresh)
        {
            builder.OpenComponent<Card>(17);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<Loading>(19);
                content.AddAttribute(20, "IsLoading", true);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else
        {
            // The reach charts partial renders only when none of the three charts is flagged
            // hidden. If any one is hidden, the whole partial is skipped.
            if (!model.IsMaleDoughnutChartHidden && !model.IsFemaleDoughnutChartHidden && !model.IsAgeBarChartHidden)
            {
                builder.OpenComponent<BaseBasicsReachChartsPartial>(21);
                builder.AddAttribute(22, "Model", model);
                builder.AddAttribute(23, "IsLoading", isLoading);
                builder.CloseComponent();
            }

            builder.OpenComponent<BasicsTopInterestsPartial>(24);
            builder.AddAttribute(25, "Table", model.InterestTable);
            builder.AddAttribute(26, "IsLoading", isLoading);
            builder.CloseComponent();

            builder.OpenComponent<BasicsTopSpendingPartial>(27);
            builder.AddAttribute(28, "Table", model.SpendingTable);
            builder.AddAttribute(29, "IsLoading", isLoading);
            builder.CloseComponent();
        }

        // Closes the main column, so the aside below becomes its sibling inside the outer flex
        // div.
        builder.CloseElement();

        builder.OpenElement(30, "aside");
        builder.AddAttribute(31, "class", "overview-content--aside");

        if (!IsTotalDigitalPage)
        {
            builder.OpenComponent<BaseBasicsAsideCoverPartial>(32);
            builder.AddAttribute(33, "Model", model);
            builder.AddAttribute(34, "IsLoading", isLoading);
            builder.CloseComponent();

            builder.OpenComponent<BaseBasicsAsideInfoPartial>(35);
            builder.AddAttribute(36, "Model", model);
            builder.AddAttribute(37, "IsLoading", isLoading);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion
}
