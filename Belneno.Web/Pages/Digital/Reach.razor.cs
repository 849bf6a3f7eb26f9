/*
 * Renders a page of digital reach data for the platform, name and media segment given in the
 * route. On initialization it builds a request set to weekly time, fetches a ReachVM through
 * CommonService, and swaps a loading card for the content. If the model says its data is hidden by
 * default, only a card with one text button is shown until the user clicks it. The reach partial
 * can send back a new time card, which reloads the model while the layout shows its loading
 * indicator.
 */
using Belneno.Web.Shared;
using Belneno.Web.Models;
using Belneno.Web.Services;
using Belneno.Web.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Models.Partials;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Enums;

namespace Belneno.Web.Pages.Digital;

[Authorize]
[Layout(typeof(OverviewLayout))]
[Route($"/{{{nameof(BasePlatform)}}}/{{{nameof(BaseName)}}}/mobile-app/{{{nameof(MediaName)}}}/reach")]
[Route($"/{{{nameof(BasePlatform)}}}/{{{nameof(BaseName)}}}/mobile/{{{nameof(MediaName)}}}/reach")]
[Route($"/{{{nameof(BasePlatform)}}}/{{{nameof(BaseName)}}}/desktop/{{{nameof(MediaName)}}}/reach")]
public class Reach : PageComponent
{
    [Inject] public ICommonService CommonService { get; set; }

    [Parameter] public string BasePlatform { get; set; }
    [Parameter] public string BaseName { get; set; }
    [Parameter] public string MediaName { get; set; }
    /// <summary>
    /// Only true before the first load finishes; later reloads use the layout's loading indicator
    /// instead.
    /// </summary>
    protected bool isLoading = true;
    protected bool isHidden;

    protected ReachVM model = new ReachVM();
    protected OverviewBodyRequest bodyRequest = new OverviewBodyRequest();

    protected override async Task OnInitializedAsync()
    {
        bodyRequest = CreatePageBodyRequest();
        // Set after the base request is built, so the first load always asks for weekly data.
        bodyRequest.Time = "weekly";
        await LoadData();
        isLoading = false;
    }

    protected async Task LoadData()
    {
        try
        {
            model = await CommonService.GetDigitalReachBody<ReachVM>(bodyRequest);
            // Re-read on every load, including time changes, so a later reload can hide data the
            // user had already revealed.
            isHidden = model.IsHiddenByDefault;
        }
        catch (Exception e)
        {
            // On failure the model keeps its previous value (an empty ReachVM on first load) and
            // isHidden is unchanged.
            await Layout.AddErrorMessage(e);
        }
    }

    private async Task ToggleDataDaily(UpdateTimeCard card)
    {
        Layout.SetLoading(true);
        // The shared request keeps the chosen period for any later load.
        bodyRequest.Time = card.Time;
        await LoadData();
        Layout.SetLoading(false);
    }

    /// <summary>
    /// The event callback re-renders this component, so the hidden branch is replaced by the full
    /// content.
    /// </summary>
    public void ShowForced()
    {
        isHidden = false;
    }

    /// <summary>
    /// Each branch returns early, so only one of the three layouts is built per render.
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

        if (isHidden)
        {
            builder.OpenComponent<Card>(4);
            builder.AddAttribute(5, "Background", Background.Light);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(7, "button");
                content.AddAttribute(8, "class", "text-btn");
                content.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowForced));
                content.AddMarkupContent(10, "Klicka här för att se data från tidigare år");
                content.CloseElement();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "overview-content");

        builder.OpenComponent<InfoCommentPartial>(13);
        builder.AddAttribute(14, "Model", model.InformationPartial);
        builder.CloseComponent();

        builder.OpenComponent<DigitalReachPartial>(16);
        builder.AddAttribute(17, "Chart", model.ReachChart);
        builder.AddAttribute(18, "Table", model.ReachTable);
        builder.AddAttribute(19, "OnToggleDataDaily", EventCallback.Factory.Create<UpdateTimeCard>(this, ToggleDataDaily));
        // Always false here, because the loading branch has already returned.
        builder.AddAttribute(20, "IsLoading", isLoading);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
