/*
 * Blazor page that shows print advertising details for one media, under four route shapes that all
 * bind the same three parameters. On initialization it builds a body request once, fetches the
 * whole view model through the advertising service and picks its first tab; until then only a
 * loading card is drawn. The header switches tabs locally and picks a price list, which reloads
 * the tab view models through LoadAdvertisingVMs. The editorial partial reloads its own tables
 * through the common service with a separate loading flag. Every async step catches its exception
 * and passes it to Layout.AddErrorMessage rather than letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Blazored.LocalStorage;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Shared;

namespace Belneno.Web.Pages.Print;

[Authorize]
[Layout(typeof(OverviewLayout))]
[Route("/{BasePlatform}/{BaseName}/daily/{MediaName}/advertising")]
[Route("/{BasePlatform}/{BaseName}/magazine/{MediaName}/advertising")]
[Route("/{BasePlatform}/{BaseName}/rs/{MediaName}/advertising")]
[Route("/{BasePlatform}/{BaseName}/free/{MediaName}/advertising")]
public class Advertising : PageComponent
{
    [Inject]
    public ICommonService CommonService { get; set; }
    [Inject]
    public IAdvertisingService AdvertisingService { get; set; }
    [Parameter]
    public string BasePlatform { get; set; }
    [Parameter]
    public string BaseName { get; set; }
    [Parameter]
    public string MediaName { get; set; }

    /// <summary>
    /// Starts true so the first render, which happens before OnInitializedAsync finishes, shows
    /// only the loading card instead of reading an empty model.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Kept apart from isLoading so an editorial schedule change marks only the editorial partial
    /// as busy while the rest of the page stays drawn.
    /// </summary>
    private bool isLoadingEditorial;
    /// <summary>
    /// Created up front so that, if the load throws, rendering still has an object to read
    /// Messages, References and Tabs from.
    /// </summary>
    private PrintAdvertisingVM model = new();
    private OverviewBodyRequest bodyRequest = new();
    /// <summary>
    /// Holds the enum's default value until LoadData copies the model's first tab into it.
    /// </summary>
    private AdvertisingTabs activeTab;

    protected override async Task OnInitializedAsync()
    {
        // Built once here and reused by RefreshEditorial, so later editorial reloads send the same
        // request.
        bodyRequest = CreatePageBodyRequest();
        await LoadData();
        // Runs even when loading failed, because LoadData swallows its exception; the page then
        // renders whatever model it holds.
        isLoading = false;
    }

    private async Task LoadData()
    {
        try
        {
            model = await AdvertisingService.GetPrintAdvertisingVM(bodyRequest);
            // The first entry of Tabs becomes the opening tab; an exception from reading it is
            // caught below like a service failure.
            activeTab = model.Tabs[0];
        }
        catch (Exception e)
        {
            await Layout.AddErrorMessage(e);
        }
    }

    private async Task RefreshEditorial(ChangeEventArgs e)
    {
        isLoadingEditorial = true;
        try
        {
            // A value that does not parse as an int becomes 0, so "12" gives schedule 12 while ""
            // or "abc" gives 0; LoadEditorialTables then reads the id from this same view model.
            model.EditorialVM.EditorialScheduleId = int.TryParse(e.Value.ToString(), out int result) ? result : 0;
            await CommonService.LoadEditorialTables(model.EditorialVM, bodyRequest);
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }
        finally
        {
            // In finally so the editorial spinner clears even when the reload throws.
            isLoadingEditorial = false;
        }
    }

    private async Task RefreshVMs(ChangeEventArgs e)
    {
        // Because BuildRenderTree returns early while this is true, the whole page collapses to
        // the loading card during the reload.
        isLoading = true;
        // Stored on the model before the call because LoadAdvertisingVMs takes only the model and
        // must read the new price list from it.
        model.ActivePriceListId = e.Value.ToString();
        try
        {
            await AdvertisingService.LoadAdvertisingVMs(model);
            // The current tab survives only if the new price list still offers it; for example,
            // being on Supplements when the new list has no Supplements tab falls back to Prices.
            activeTab = model.Tabs.Contains(activeTab) ? activeTab : AdvertisingTabs.Prices;
        }
        catch (Exception ex)
        {
            await Layout.AddErrorMessage(ex);
        }
        finally
        {
            isLoading = false;
        }
    }

    private void SelectTab(AdvertisingTabs tab)
    {
        activeTab = tab;
    }

    /// <summary>
    /// Turns the comparison into the string used for aria-pressed on each tab button.
    /// </summary>
    private string ActiveTab(AdvertisingTabs tab) => (tab == activeTab).ToLowerString();

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders; each
    /// must stay unique and unchanged when markup is edited.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Early return: nothing below is built while loading, so the model is not read.
        if (isLoading)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<Loading>(2);
                card.AddAttribute(3, "IsLoading", isLoading);
                card.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "overview-content");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "layout-section mt-5");

        // The messages card appears only when the model carries at least one message, each
        // rendered as its own paragraph.
        if (!model.Messages.IsNullOrEmpty())
        {
            builder.OpenComponent<Card>(8);
            builder.AddAttribute(9, "Size", Size.Large);
            builder.AddAttribute(10, "Background", Background.Light);
            builder.AddAttribute(11, "Class", "mt-3 mr-3 mb-5 ml-3");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardBody>(13);
                card.AddAttribute(14, "ChildContent", (RenderFragment)(body =>
                {
                    body.OpenComponent<Loop<string>>(15);
                    body.AddAttribute(16, "Items", (IEnumerable<string>)model.Messages);
                    body.AddAttribute(17, "ChildContent", (RenderFragment<string>)(item => message =>
                    {
                        message.OpenElement(18, "p");
                        message.AddContent(19, item);
                        message.CloseElement();
                    }));
                    body.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<Card>(20);
        builder.AddAttribute(21, "Size", Size.Large);
        builder.AddAttribute(22, "Background", Background.Light);
        builder.AddAttribute(23, "Class", "mt-3 mr-3 mb-5 ml-3");
        // The whole tab card is hidden when the active tab is None.
        builder.AddAttribute(24, "Hidden", activeTab == AdvertisingTabs.None);
        builder.AddAttribute(25, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(26);
            // When references exist the header, with its tab buttons and price list selector, is
            // hidden, and the Prices case below shows the reference text instead of prices.
            card.AddAttribute(27, "Hidden", model.References.Any());
            card.AddAttribute(28, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(29, "div");
                header.AddAttribute(30, "class", "toolbar d-flex justify-content-between mb-4");

                header.OpenElement(31, "div");
                header.AddAttribute(32, "class", "section--header-left d-flex align-items-center");
                header.AddMarkupContent(33, "<span class=\"info-text mr-1\">Visa:</span>\r\n                            ");
                header.OpenComponent<Loading>(34);
                header.AddAttribute(35, "IsLoading", isLoading);
                header.AddAttribute(36, "Class", "ml-1");
                header.CloseComponent();
                header.AddMarkupContent(37, "\r\n                            ");
                header.OpenComponent<Loop<AdvertisingTabs>>(38);
                header.AddAttribute(39, "Items", (IEnumerable<AdvertisingTabs>)model.Tabs);
                header.AddAttribute(40, "Hidden", isLoading);
                header.AddAttribute(41, "ChildContent", (RenderFragment<AdvertisingTabs>)(tab => button =>
                {
                    button.OpenElement(42, "button");
                    button.AddAttribute(43, "class", "text-btn mr-2 ml-1");
                    // The lambda captures this item's tab; clicking only changes activeTab and
                    // rerenders, with no data reload.
                    button.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectTab(tab)));
                    button.AddAttribute(45, "aria-pressed", ActiveTab(tab));
                    button.AddAttribute(46, "data-toggle-group", "filter-week-day");
                    button.AddContent(47, tab.GetDescription());
                    button.CloseElement();
                }));
                header.CloseComponent();
                header.CloseElement();

                header.AddMarkupContent(48, "\r\n                        ");
                header.OpenElement(49, "div");
                header.AddAttribute(50, "class", "section--header-right");
                header.OpenElement(51, "select");
                // The select is bound one way: its value comes from the model, and a change goes
                // through RefreshVMs, which writes the chosen option key back.
                header.AddAttribute(52, "value", model.ActivePriceListId);
                header.AddAttribute(53, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, RefreshVMs));
                header.OpenComponent<Loop<KeyValuePair<string, string>>>(54);
                header.AddAttribute(55, "Items", (IEnumerable<KeyValuePair<string, string>>)model.PriceListOptions);
                header.AddAttribute(56, "ChildContent", (RenderFragment<KeyValuePair<string, string>>)(opt => option =>
                {
                    option.OpenElement(57, "option");
                    option.AddAttribute(58, "value", opt.Key);
                    option.AddContent(59, opt.Value);
                    option.CloseElement();
                }));
                header.CloseComponent();
                header.CloseElement();
                header.AddMarkupContent(60, "\r\n                            ");
                header.OpenComponent<Info>(61);
                header.CloseComponent();
                header.CloseElement();

                header.CloseElement();
            }));
            card.CloseComponent();
            card.AddMarkupContent(62, "\r\n                ");
            card.OpenComponent<CardBody>(63);
            card.AddAttribute(64, "ChildContent", (RenderFragment)(body =>
            {
                // Each tab maps to one partial fed by its own view model; an active tab not listed
                // here, such as None, leaves the body empty.
                switch (activeTab)
                {
                    case AdvertisingTabs.Prices:
                        if (model.References.Any())
                        {
                            body.OpenComponent<AdvertisingPrintReferenceTextPartial>(65);
                            body.AddAttribute(66, "References", model.References);
                            body.AddAttribute(67, "IsLoading", isLoading);
                            body.CloseComponent();
                        }
                        else
                        {
                            body.OpenComponent<AdvertisingPrintPricePartial>(68);
                            body.AddAttribute(69, "Model", model.PriceVM);
                            body.AddAttribute(70, "IsLoading", isLoading);
                            body.CloseComponent();
                        }
                        break;
                    case AdvertisingTabs.Discounts:
                        body.OpenComponent<AdvertisingPrintDiscountPartial>(71);
                        body.AddAttribute(72, "Model", model.DiscountVM);
                        body.AddAttribute(73, "IsLoading", isLoading);
                        body.CloseComponent();
                        break;
                    case AdvertisingTabs.Additions:
                        body.OpenComponent<AdvertisingPrintAdditionPartial>(74);
                        body.AddAttribute(75, "Model", model.AdditionVM);
                        body.AddAttribute(76, "IsLoading", isLoading);
                        body.CloseComponent();
                        break;
                    case AdvertisingTabs.Supplements:
                        body.OpenComponent<AdvertisingPrintSupplementPartial>(77);
                        body.AddAttribute(78, "Model", model.SupplementVM);
                        body.AddAttribute(79, "IsLoading", isLoading);
                        body.CloseComponent();
                        break;
                    case AdvertisingTabs.EditorialSchedule:
                        body.OpenComponent<EditorialPartial>(80);
                        body.AddAttribute(81, "Model", model.EditorialVM);
                        // Uses the editorial flag, not isLoading, so only this partial shows
                        // progress while schedule tables reload.
                        body.AddAttribute(82, "IsLoading", isLoadingEditorial);
                        // The partial reports a schedule choice through this callback, which
                        // reloads only the editorial tables.
                        body.AddAttribute(83, "OnRefreshEditorial", EventCallback.Factory.Create<ChangeEventArgs>(this, RefreshEditorial));
                        body.CloseComponent();
                        break;
                    case AdvertisingTabs.Information:
                        body.OpenComponent<AdvertisingPrintInformationPartial>(84);
                        body.AddAttribute(85, "Model", model.InformationVM);
                        body.AddAttribute(86, "IsLoading", isLoading);
                        body.CloseComponent();
                        break;
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}
