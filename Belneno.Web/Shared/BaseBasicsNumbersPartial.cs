/*
 * Renders a large card with a medium's total reach and two reach tables, one for print and one for
 * digital, all read from the BaseBasicsVM the parent passes in. BuildRenderTree wraps a header and
 * a body in Card components. The header holds the media name, a loading indicator and an info
 * popup. The body calls the same table builder twice, with different rows and options. Only the
 * digital table's source column can carry week/day buttons; a click stores the choice in isDaily
 * and reports it to the parent through OnToggleDataDaily.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

[Authorize]
public class BaseBasicsNumbersPartial : ComponentBase
{
    /// <summary>
    /// Raw HTML for the Info popup; AddMarkupContent inserts it without encoding, so it has to stay
    /// well-formed markup.
    /// </summary>
    private const string InfoText =
        "<h2>Varumärke: Totalräckvidd</h2>" +
        "<p>Mediets totala räckvidd för samtliga plattformar (print, desktop, mobil, app).</p>" +
        "<p>Print visar antal individer av befolkningen 16–80 år, alternativt av vald målgrupp, som läst publikationen. Baseras på ORVESTO Konsument senaste tertial-siffror. " +
        "Räckvidd för en genomsnittlig utgåva.</p>" +
        "<p>Digitalt visar antal individer av befolkningen 16–80 år, alternativt av vald målgrupp, som besökt webbplatsen. Baseras på ORVESTO Internet senaste månadsmätning. " +
        "Räckvidd per dag alternativt per vecka beroende på vilket val som har gjorts.</p>";

    /// <summary>
    /// Three fixed column widths of 20, 20 and 60 percent, one for each of the label, value and
    /// source cells that every row emits.
    /// </summary>
    private const string ColGroupMarkup =
        "<col style=\"width: 20%;\"><col style=\"width: 20%;\"><col style=\"width: 60%;\">";

    [Parameter]
    public BaseBasicsVM? Model { get; set; }
    [Parameter]
    public bool IsLoading { get; set; }
    /// <summary>
    /// Invoked with true for day and false for week on every toggle click, including a click on the
    /// button that is already pressed.
    /// </summary>
    [Parameter]
    public EventCallback<bool> OnToggleDataDaily { get; set; }

    /// <summary>
    /// Local record of the chosen period that only drives aria-pressed. The parent never sets it,
    /// so it starts on week (false) whatever data the parent loaded.
    /// </summary>
    private bool isDaily = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Light);
        builder.AddAttribute(3, "Class", "mt-5 mr-3 mb-5 ml-3");
        // The card stays visible while loading, even when the model is empty; see
        // IsBrandReachCardHidden for when it hides.
        builder.AddAttribute(4, "Hidden", IsBrandReachCardHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(0);
            card.AddAttribute(1, "Class", "d-flex justify-content-between");
            card.AddAttribute(2, "ChildContent", (RenderFragment)RenderHeader);
            card.CloseComponent();
            card.OpenComponent<CardBody>(3);
            card.AddAttribute(4, "ChildContent", (RenderFragment)RenderBody);
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header--left");
        builder.AddContent(2, Model!.MediaName);
        builder.AddContent(3, " i siffror ");
        builder.OpenComponent<Loading>(4);
        builder.AddAttribute(5, "IsLoading", IsLoading);
        builder.AddAttribute(6, "Class", "ml-3");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "header--right");
        builder.OpenComponent<Info>(9);
        builder.AddAttribute(10, "TextTemplate", (RenderFragment)(info => info.AddMarkupContent(0, InfoText)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        // The headline total is left out when the value is exactly zero, which is also one of the
        // conditions for hiding the whole card.
        if (Model!.TotalReachValue != decimal.Zero)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card--large-row mt-4 mb-5 font-bold text-center");
            builder.AddContent(2, "Totalräckvidd ");
            builder.AddContent(3, Model.FormattedTotalReachValue);
            builder.AddContent(4, " ");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "source");
            builder.AddContent(7, Model.TotalReachSource);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "card--large-row layout-table");
        // Print gets no extra class and no toggles. Digital is spaced with mt-4, and its source
        // cells may show the week/day buttons.
        RenderBrandReachTable(builder, 10, Model.BrandPrintReachRows, "Print", null, IsBrandPrintReachTableHidden, false);
        RenderBrandReachTable(builder, 11, Model.BrandDigitalReachRows, "Digital", "mt-4", IsBrandDigitalReachTableHidden, true);
        builder.CloseElement();
    }

    private void RenderBrandReachTable(RenderTreeBuilder builder, int sequence, IList<BrandReach> rows, string title, string? cssClass, bool hidden, bool withDayToggle)
    {
        // The region gives each call its own sequence-number space, so both tables can reuse 0–6
        // inside it. Callers must therefore pass distinct outer sequences, as 10 and 11 do.
        builder.OpenRegion(sequence);
        builder.OpenComponent<Table<BrandReach>>(0);
        builder.AddAttribute(1, "Items", rows);
        // A null cssClass means the Table receives no Class parameter at all, rather than a null
        // one.
        if (cssClass != null)
        {
            builder.AddAttribute(2, "Class", cssClass);
        }
        builder.AddAttribute(3, "Hidden", hidden);
        builder.AddAttribute(4, "ColGroup", (RenderFragment)(cols => cols.AddMarkupContent(0, ColGroupMarkup)));
        builder.AddAttribute(5, "HeadContent", (RenderFragment)(head => RenderBrandReachHead(head, title)));
        // RowTemplate is curried: Table passes in each BrandReach item and gets back a fragment
        // that renders that item's three cells.
        builder.AddAttribute(6, "RowTemplate", (RenderFragment<BrandReach>)(item => row => RenderBrandReachRow(row, item, withDayToggle)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void RenderBrandReachHead(RenderTreeBuilder builder, string title)
    {
        builder.OpenElement(0, "tr");
        builder.AddAttribute(1, "role", "row");

        builder.OpenComponent<TableHead<BrandReach>>(2);
        builder.AddAttribute(3, "Title", title);
        builder.AddAttribute(4, "Field", "Label");
        builder.CloseComponent();

        builder.OpenComponent<TableHead<BrandReach>>(5);
        builder.AddAttribute(6, "Title", "Värde");
        builder.AddAttribute(7, "Field", "Value");
        builder.AddAttribute(8, "Align", Align.Right);
        builder.CloseComponent();

        builder.OpenComponent<TableHead<BrandReach>>(9);
        builder.AddAttribute(10, "Title", "Källa");
        builder.AddAttribute(11, "Field", "Source");
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Emits the three cells in header order: label, the right-aligned formatted value, then the
    /// source, optionally with toggles.
    /// </summary>
    private void RenderBrandReachRow(RenderTreeBuilder builder, BrandReach item, bool withDayToggle)
    {
        builder.OpenComponent<TableData>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, item.Label)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(2);
        builder.AddAttribute(3, "Align", Align.Right);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, item.FormattedValue)));
        builder.CloseComponent();

        builder.OpenComponent<TableData>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(cell =>
        {
            if (withDayToggle)
            {
                RenderSourceWithDayToggle(cell, item);
            }
            else
            {
                cell.AddContent(0, item.Source);
            }
        }));
        builder.CloseComponent();
    }

    private void RenderSourceWithDayToggle(RenderTreeBuilder builder, BrandReach item)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-center");
        builder.AddContent(2, item.Source);
        // Only rows whose label begins with "Räckvidd" get toggles. A null label yields false
        // through ?? and shows the source alone.
        if (item.Label?.StartsWith("Räckvidd") ?? false)
        {
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "ml-3");
            // Week uses outer sequence 5 and day uses 7; since each button opens its own region,
            // both can reuse the same inner numbers.
            RenderToggleButton(builder, 5, "Vecka", false);
            builder.AddContent(6, " ");
            RenderToggleButton(builder, 7, "Dag", true);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderToggleButton(RenderTreeBuilder builder, int sequence, string text, bool daily)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        // Creating the callback with this as receiver makes Blazor re-render this component after
        // the handler runs, which refreshes aria-pressed.
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetMediaTimeDaily(daily)));
        builder.AddAttribute(2, "class", "text-btn");
        builder.AddAttribute(3, "data-toggle-group", "filter-week-day");
        // Exactly one of the two buttons reads as pressed. For example, with isDaily false, Vecka
        // (daily false) matches and Dag does not.
        builder.AddAttribute(4, "aria-pressed", (isDaily == daily).ToLowerString());
        builder.AddContent(5, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private async Task SetMediaTimeDaily(bool isDaily)
    {
        // The parameter shadows the field, so this. is required. The field is set before awaiting
        // the parent, so the re-render Blazor does at the await already shows the new choice.
        this.isDaily = isDaily;
        await OnToggleDataDaily.InvokeAsync(isDaily);
    }

    /// <summary>
    /// Hidden only after loading ends with nothing to show: no print rows, no digital rows and a
    /// zero total. For example, empty rows with a total of 1200 keep the card visible with just the
    /// headline.
    /// </summary>
    private bool IsBrandReachCardHidden => !IsLoading
        && !Model!.AnyBrandPrintReachRows
        && !Model.AnyBrandDigitalReachRows
        && Model.TotalReachValue == decimal.Zero;

    /// <summary>
    /// Each table follows the same rule on its own: shown while loading, and hidden afterwards only
    /// when its own rows are empty.
    /// </summary>
    private bool IsBrandPrintReachTableHidden => !IsLoading && !Model!.AnyBrandPrintReachRows;

    private bool IsBrandDigitalReachTableHidden => !IsLoading && !Model!.AnyBrandDigitalReachRows;
}
