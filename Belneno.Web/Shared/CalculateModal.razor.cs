/*
 * Shows a modal listing the filters being calculated, read directly from the current URL's query
 * string: platform, gender, age, region and, for some platforms, category. Each value list is
 * split on commas, localized and joined for display. Rows that have a filter get a different class
 * from rows showing the fallback text. The modal is opened and closed through JavaScript calls
 * keyed by a per-instance random id, and the cancel button closes it and forces a full reload of
 * /Start.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MockData.Utilities;
using Belneno.Web.Models.Queries;
using Belneno.Web.Extensions;
using Microsoft.JSInterop;

namespace Belneno.Web.Shared;

[Authorize]
public class CalculateModal : ComponentBase
{
    /// <summary>
    /// Sequence numbers are fixed per source position and never reused, including inside the
    /// conditional blocks. This lets the renderer diff the tree correctly when IsLoading or
    /// IsCategoryVisible changes between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        var className = "modal";
        builder.AddAttribute(1, "class", className);        
        builder.AddAttribute(2, "id", ModalId);
        builder.OpenElement(3, "div");
        className = "modal-inner-block calculate--info relaive d-flex flex-column mt-4 mr-auto mb-4 ml-auto";
        builder.AddAttribute(4, "class", className);
        // The overlay div exists only while IsLoading is true, and it is placed inside the inner
        // block before the content.
        if (IsLoading)
        {
            builder.AddMarkupContent(5, "<div class=\"modal-loading\"></div>");
        }
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "modal-content");       
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "no-card mr-3 ml-3");
        builder.AddMarkupContent(10, "<h1>\r\n                    Din filtrering beräknas\r\n                </h1>\r\n                ");
        builder.OpenElement(11, "div");
        // Each filter row gets its class from IsAnyClass applied to the same display text it
        // shows, so the row class and the text stay consistent.
        builder.AddAttribute(12, "class", "card--large-row border-bottom relative mb-3 " + (IsAnyClass(Platforms)));
        builder.AddMarkupContent(13, "<span class=\"label mb-2\">Plattform</span>\r\n                    ");
        builder.OpenElement(14, "span");
        builder.AddAttribute(15, "class", "mr-5");
        builder.AddContent(16, Platforms);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n                ");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "card--large-row border-bottom relative mb-3 " + (IsAnyClass(Genders)));
        builder.AddMarkupContent(20, "<span class=\"label mb-2\">Kön</span>\r\n                    ");
        builder.OpenElement(21, "span");
        builder.AddAttribute(22, "class", "mr-5");
        builder.AddContent(23, Genders);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(24, "\r\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "card--large-row border-bottom relative mb-3 " + (IsAnyClass(Ages)));
        builder.AddMarkupContent(27, "<span class=\"label mb-2\">Ålder</span>\r\n                    ");
        builder.OpenElement(28, "span");
        builder.AddAttribute(29, "class", "mr-5");
        builder.AddContent(30, Ages);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(31, "\r\n                ");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "card--large-row border-bottom relative mb-3 " + (IsAnyClass(Regions)));
        builder.AddMarkupContent(34, "<span class=\"label mb-2\">Geografi</span>\r\n                    ");
        builder.OpenElement(35, "span");
        builder.AddAttribute(36, "class", "mr-5");
        builder.AddContent(37, Regions);
        builder.CloseElement();
        builder.CloseElement();
        // The category row appears only when the platform query value passes the check in
        // IsCategoryVisible.
        if (IsCategoryVisible)
        {
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "card--large-row border-bottom relative mb-3 " + (IsAnyClass(Categories)));
            builder.AddMarkupContent(40, "<span class=\"label mb-2\">Kategori</span>\r\n                        ");
            builder.OpenElement(41, "span");
            builder.AddAttribute(42, "class", "mr-5");
            builder.AddContent(43, Categories);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(44, " \r\n            ");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "px-4");
        // Blazor emits a boolean attribute only when its value is true. The error block is
        // therefore hidden when SearchError is null or empty, and shown with its text otherwise.
        builder.AddAttribute(47, "hidden", string.IsNullOrEmpty(SearchError));
        builder.AddContent(48, SearchError);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n        ");
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "page-footer");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "card--large-row");
        builder.AddMarkupContent(54, "<div class=\"calculate--indicator\"><span class=\"label\">Beräknar</span>\r\n                    <div class=\"dot-flashing\"></div></div>\r\n                ");
        builder.OpenElement(55, "button");
        builder.AddAttribute(56, "class", "text-btn calculate--cancel");
        builder.AddAttribute(57, "aria-pressed", "false");
        builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAndRoute));
        builder.AddContent(59, "Avbryt");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }


    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Generated once per component instance, when the field initializes. It is both the modal
    /// element's id and the argument to the showModal and closeModal JavaScript functions, which is
    /// how those calls find this modal.
    /// </summary>
    private string ModalId = MockHelpers.GetRandomString();
    [Inject]
    private IStringLocalizer<App> Localize { get; set; }
    [Inject] 
    private NavigationManager NavigationManager { get; set; } = null!;
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;

    [Parameter]
    public string SearchError { get; set; }

    /// <summary>
    /// Queues a render first so the filter rows are recomputed from the current URL, then asks
    /// JavaScript to show the modal.
    /// </summary>
    public async Task OpenAndTriggerRerender()
    {        
        StateHasChanged();
        await Show();
    }

    /// <summary>
    /// Closes the modal through JavaScript before navigating. Passing forceLoad true makes this a
    /// full browser reload of /Start rather than an in-app route change, so all component state on
    /// the page is discarded.
    /// </summary>
    public async Task CloseAndRoute()
    {
        await Close();
        NavigationManager.NavigateTo($"/Start", true);
    }

    /// <summary>
    /// Reads the platform query value and looks up each comma-separated key in the localizer, then
    /// joins the results with ", ". For example, platform=a,b gives Localize["a"] + ", " +
    /// Localize["b"], while an absent or empty value gives "Alla". The four properties below follow
    /// the same pattern for their own query keys.
    /// </summary>
    private string Platforms => !NavigationManager.GetQueryParamValue("platform").IsNullOrEmpty() ? string.Join(", ", NavigationManager.GetQueryParamValue("platform").Split(",").Select(x => Localize[x])) : "Alla";
    private string Genders => !NavigationManager.GetQueryParamValue("gender").IsNullOrEmpty() ? string.Join(", ", NavigationManager.GetQueryParamValue("gender").Split(",").Select(x => Localize[x])) : "Alla";
    private string Ages => !NavigationManager.GetQueryParamValue("age").IsNullOrEmpty() ? string.Join(", ", NavigationManager.GetQueryParamValue("age").Split(",").Select(x => Localize[x])) : "Alla";
    private string Regions => !NavigationManager.GetQueryParamValue("region").IsNullOrEmpty() ? string.Join(", ", NavigationManager.GetQueryParamValue("region").Split(",").Select(x => Localize[x])) : "Alla";
    private string Categories => !NavigationManager.GetQueryParamValue("category").IsNullOrEmpty() ? string.Join(", ", NavigationManager.GetQueryParamValue("category").Split(",").Select(x => Localize[x])) : "Alla";

    public async Task Show()
    {
        await JSRuntime.InvokeVoidAsync("showModal", ModalId);
    }
    public async Task Close()
    {
        await JSRuntime.InvokeVoidAsync("closeModal", ModalId);
    }
    /// <summary>
    /// Compares against the exact fallback text "Alla" returned by the filter properties. A
    /// filtered row gets "loader" and an unfiltered one gets "calculate-done".
    /// </summary>
    public string IsAnyClass(string val)
    {
        if (!val.Equals("Alla"))
        {
            return "loader";
        }
        return "calculate-done";
    }
    /// <summary>
    /// Parses the whole query string into a PlatformTargetQuery and returns true only when its
    /// Platform value contains "p07". A null Platform gives false.
    /// </summary>
    public bool IsCategoryVisible
    {
        get
        {
            PlatformTargetQuery? platform = NavigationManager.QueryAsObject<PlatformTargetQuery>();
            return (platform.Platform?.Contains("p07") ?? false);
        }
    }
}
