/*
 * Shows one supplier's statistics page, made of a period filter form, a chart, a name/website card
 * and a description card. On first load it seeds the filter's start year and week from the current
 * pod period, then fetches the view model through PodService. Later fetches run when the show or
 * reset buttons are pressed, or when a location change passes the PathAtEquals check. The shared
 * isLoading flag switches rendering between a loading card and the full layout. The
 * LocationChanged subscription made in OnInitialized must be removed in Dispose so the handler
 * does not outlive the component.
 */
using Belneno.Shared.Models.Radio.Requests;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Belneno.Web.Shared;
using Belneno.Shared.Models;
using Belneno.Web.Services;
using Belneno.Web.Models.ViewModels;
using Belneno.Web.Extensions;
using Belneno.Web.Enums;
using Belneno.Web.Features.PoddIndex;
using Belneno.Shared.Models.Results;

namespace Belneno.Web.Pages.PoddIndex;

[Authorize]
[AllowAnonymous]
[Layout(typeof(PodOverviewLayout))]
[Route("/poddindex/supplier/{Id:guid}")]
public class Supplier : PageComponent, IDisposable
{
    [Inject]
    public IPodService PodService { get; set; }

    /// <summary>
    /// Comes from the {Id:guid} route segment; LoadData copies it into filter.Id on every load, so
    /// the fetch and the CSV export use the same supplier.
    /// </summary>
    [Parameter]
    public Guid Id { get; set; }

    /// <summary>
    /// Starts true, so the first render, which happens while OnInitializedAsync is still awaiting,
    /// shows the loading card.
    /// </summary>
    private bool isLoading = true;

    /// <summary>
    /// Initialization runs once per instance, so this handler is what reloads data on later
    /// navigations.
    /// </summary>
    protected override void OnInitialized()
    {
        NavigationManager.LocationChanged += LocationChanged;
    }

    /// <summary>
    /// Only the "from" side is seeded; ToYear and ToWeek keep FilterRadio's defaults until the user
    /// picks them.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        PodPeriodResult podPeriod = await PodService.GetCurrentPodPeriod();
        filter.FromWeek = podPeriod.Week;
        filter.FromYear = podPeriod.Year;
        await LoadData();
        isLoading = false;
    }

    /// <summary>
    /// Must be async void to match the event's delegate type. A navigation event is not a component
    /// event, so StateHasChanged is called explicitly to show the loading card and then the result.
    /// </summary>
    protected async void LocationChanged(object sender, LocationChangedEventArgs e)
    {
        // Navigations that fail the PathAtEquals(1, "supplier") check are ignored, so no fetch is
        // made.
        if (!NavigationManager.PathAtEquals(1, "supplier")) return;
        isLoading = true;
        StateHasChanged();
        await LoadData();
        isLoading = false;
        StateHasChanged();
    }

    /// <summary>
    /// Starts as an empty view model, so the hidden-card getters have an object to read before the
    /// first fetch. If a guarded fetch throws, it keeps its previous value.
    /// </summary>
    private PodSupplierVM model = new PodSupplierVM();

    /// <summary>
    /// Serves as the EditForm model and is handed to CsvExport; ResetFilter replaces the instance
    /// rather than clearing its fields.
    /// </summary>
    private FilterRadio filter = new();

    /// <summary>
    /// Stamps the route Id onto the filter, then replaces model with the service result. When
    /// IsDebugging is false, failures are reported through Layout. When it is true, the call is
    /// unguarded and exceptions reach the caller.
    /// </summary>
    private async Task LoadData()
    {
        filter.Id = Id;

        if (!IsDebugging)
        {
            try
            {
                model = await PodService.GetPodSupplierVM(filter);
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException is treated as an unknown Id: a fixed message is added,
                // then the exception itself.
                Layout.AddErrorMessage("Could not retrieve information associated with the provided Id");
                await Layout.AddErrorMessage(ex);
            }
            catch (Exception ex)
            {
                await Layout.AddErrorMessage(ex);
            }
        }
        else
        {
            model = await PodService.GetPodSupplierVM(filter);
        }
    }

    /// <summary>
    /// Bound to the "Visa" button through EventCallback, which re-renders when the handler yields
    /// and again when it finishes, so the loading card shows during the fetch.
    /// </summary>
    private async Task Filter()
    {
        isLoading = true;
        await LoadData();
        isLoading = false;
    }

    /// <summary>
    /// Discards every chosen period, including the start year and week seeded from the current pod
    /// period, then reloads with FilterRadio's defaults.
    /// </summary>
    private async Task ResetFilter()
    {
        filter = new FilterRadio();
        await Filter();
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= LocationChanged;
    }

    /// <summary>
    /// True when SupplierName is null or empty; passed as the cover card's Hidden parameter.
    /// </summary>
    public bool IsCoverCardHidden
    {
        get
        {
            if (string.IsNullOrEmpty(model.SupplierName))
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// True when Description is null or empty; hides the dark description card.
    /// </summary>
    public bool IsDescriptionCardHidden
    {
        get
        {
            if (string.IsNullOrEmpty(model.Description))
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// While loading, only a Card wrapping Loading is emitted, and the method returns early.
    /// Otherwise it builds the main column (filter form and chart) and the aside (two cards).
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (isLoading)
        {
            __builder.OpenComponent<Card>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<Loading>(2);
                card.AddAttribute(3, "IsLoading", isLoading);
                card.CloseComponent();
            }));
            __builder.CloseComponent();
            return;
        }

        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "overview-content d-flex justify-content-between");

        __builder.OpenElement(20, "div");
        __builder.AddAttribute(21, "class", "overview-content--main");

        __builder.OpenElement(30, "div");
        __builder.AddAttribute(31, "class", "layout-section");
        __builder.OpenComponent<EditForm>(32);
        __builder.AddAttribute(33, "Model", (object)filter);
        __builder.AddAttribute(34, "class", "index-filters d-flex flex-wrap align-items-center pt-3 mr-3 ml-3");
        // The EditContext argument goes unused; inputs bind straight to the filter fields.
        __builder.AddAttribute(35, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenElement(40, "div");
            form.AddAttribute(41, "class", "filter-from d-flex");
            form.AddMarkupContent(42, "<span class=\"info-text align-self-center\">Från</span>");
            // Each RenderPeriodSelect call reuses sequence numbers 0–14. Wrapping each call in its
            // own region gives it a separate sequence space, so the four selects diff correctly.
            form.OpenRegion(43);
            RenderPeriodSelect(form, "from_year", filter.FromYear, value => filter.FromYear = value, () => filter.FromYear, "Välj år", model.Years);
            form.CloseRegion();
            form.OpenRegion(44);
            RenderPeriodSelect(form, "from_week", filter.FromWeek, value => filter.FromWeek = value, () => filter.FromWeek, "Välj vecka...", model.Weeks);
            form.CloseRegion();
            form.CloseElement();

            form.OpenElement(50, "div");
            form.AddAttribute(51, "class", "filter-to d-flex");
            form.AddMarkupContent(52, "<span class=\"info-text align-self-center\">Till</span>");
            form.OpenRegion(53);
            RenderPeriodSelect(form, "to_year", filter.ToYear, value => filter.ToYear = value, () => filter.ToYear, "Välj år", model.Years);
            form.CloseRegion();
            form.OpenRegion(54);
            RenderPeriodSelect(form, "to_week", filter.ToWeek, value => filter.ToWeek = value, () => filter.ToWeek, "Välj vecka...", model.Weeks);
            form.CloseRegion();
            form.CloseElement();

            form.OpenElement(60, "button");
            form.AddAttribute(61, "class", "text-btn mr-3");
            form.AddAttribute(62, "aria-pressed", "false");
            form.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Filter));
            form.AddContent(64, "Visa");
            form.CloseElement();
            form.AddMarkupContent(65, " ");

            form.OpenElement(70, "button");
            form.AddAttribute(71, "class", "border-btn link-btn ml-2");
            form.AddAttribute(72, "aria-pressed", "false");
            form.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetFilter));
            form.AddContent(74, "Återställ");
            form.CloseElement();

            form.OpenElement(80, "div");
            form.AddAttribute(81, "class", "relative");
            // Receives the same filter instance and Id as the on-screen data, so the export
            // matches the current selection.
            form.OpenComponent<CsvExport>(82);
            form.AddAttribute(83, "Id", Id);
            form.AddAttribute(84, "Filter", filter);
            form.CloseComponent();
            form.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();

        __builder.OpenElement(90, "div");
        __builder.AddAttribute(91, "class", "layout-section cols-2 d-flex flex-wrap mt-5 mr-3 ml-3");
        __builder.OpenComponent<PodChartPartial>(92);
        __builder.AddAttribute(93, "Model", model.PodChartVM);
        // Always false here, because the loading branch returned earlier.
        __builder.AddAttribute(94, "IsLoading", isLoading);
        __builder.CloseComponent();
        __builder.CloseElement();

        __builder.CloseElement();

        __builder.OpenElement(100, "aside");
        __builder.AddAttribute(101, "class", "overview-content--aside");

        __builder.OpenComponent<Card>(110);
        __builder.AddAttribute(111, "Size", Size.Large);
        __builder.AddAttribute(112, "Background", Background.Light);
        __builder.AddAttribute(113, "Class", "mt-5 mr-3 mb-5 ml-3");
        __builder.AddAttribute(114, "Hidden", IsCoverCardHidden);
        __builder.AddAttribute(115, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardBody>(116);
            card.AddAttribute(117, "Class", "layout-row-margin");
            card.AddAttribute(118, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(119, "div");
                body.AddAttribute(120, "class", "card--large-row");
                body.OpenElement(121, "span");
                body.AddContent(122, model.SupplierName);
                body.CloseElement();
                body.AddMarkupContent(123, " ");
                body.OpenElement(124, "a");
                body.AddAttribute(125, "href", model.WebsiteHref);
                body.AddContent(126, model.Website);
                body.CloseElement();
                body.CloseElement();
            }));
            card.CloseComponent();
        }));
        __builder.CloseComponent();

        __builder.OpenComponent<Card>(130);
        __builder.AddAttribute(131, "Size", Size.Large);
        __builder.AddAttribute(132, "Background", Background.Dark);
        __builder.AddAttribute(133, "Class", "mt-5 mr-3 mb-5 ml-3");
        __builder.AddAttribute(134, "Hidden", IsDescriptionCardHidden);
        __builder.AddAttribute(135, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenElement(136, "div");
            card.AddAttribute(137, "class", "card--large-content layout-row-margin");
            card.OpenElement(138, "div");
            card.AddAttribute(139, "class", "card--large-row");
            // The MarkupString cast makes the description render as HTML instead of encoded text.
            card.AddContent(140, (MarkupString)model.Description);
            card.CloseElement();
            card.CloseElement();
        }));
        __builder.CloseComponent();

        __builder.CloseElement();

        __builder.CloseElement();
    }

    /// <summary>
    /// Builds an InputSelect&lt;int?&gt; bound through Value, ValueChanged and ValueExpression;
    /// InputSelect needs ValueExpression to bind inside the EditForm. Each pick runs setValue on
    /// the filter field. For example, items {2023, 2024} give a placeholder option followed by
    /// options 2023 and 2024.
    /// </summary>
    private void RenderPeriodSelect(RenderTreeBuilder builder, string name, int? value, Action<int?> setValue, Expression<Func<int?>> valueExpression, string placeholder, IEnumerable<int> items)
    {
        builder.OpenComponent<InputSelect<int?>>(0);
        builder.AddAttribute(1, "Id", name);
        builder.AddAttribute(2, "Name", name);
        builder.AddAttribute(3, "class", "mr-2");
        builder.AddAttribute(4, "Value", value);
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<int?>(this, setValue));
        builder.AddAttribute(6, "ValueExpression", valueExpression);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(options =>
        {
            // The placeholder is disabled, selected and valueless, so it shows while the bound
            // value is null and cannot be picked again. Its text is joined into raw markup; the
            // callers pass fixed literals.
            options.AddMarkupContent(8, "<option disabled=\"disabled\" value selected>" + placeholder + "</option>");
            options.OpenComponent<Loop<int>>(9);
            options.AddAttribute(10, "Items", items);
            options.AddAttribute(11, "ChildContent", (RenderFragment<int>)(item => option =>
            {
                option.OpenElement(12, "option");
                option.AddAttribute(13, "value", item);
                option.AddContent(14, item);
                option.CloseElement();
            }));
            options.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
