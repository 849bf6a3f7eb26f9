/*
 * Renders a card with interest figures for a medium's audience: a table of rows with index and
 * reach columns, and a second table for a selected target group when that group has rows.
 * BuildRenderTree opens the Card and passes its content to BuildCardContent, which hands the
 * header to BuildCardHeader and the body to BuildCardBody. The header shows the title and a
 * loading indicator. When the parent supplies OnToggleDataDaily, it also shows week/day buttons
 * that change IsDaily on one UpdateTimeCard created in OnInitialized and send that card back to
 * the parent. Card visibility and the column layout come from computed properties that read Table
 * at render time.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Shared;

[Authorize]
public class BasicsTopInterestsPartial : ComponentBase
{
    [Parameter]
    public bool IsLoading { get; set; }

    [Parameter]
    public string? Title { get; set; }

    /// <summary>
    /// Whether a parent binds this callback decides if the week/day buttons render at all, and the
    /// callback always receives the same mediaTimeCard instance.
    /// </summary>
    [Parameter]
    public EventCallback<UpdateTimeCard> OnToggleDataDaily { get; set; }

    /// <summary>
    /// Assigned in OnInitialized before the first render and never replaced, so the IsDaily choice
    /// persists across renders for the life of the component.
    /// </summary>
    private UpdateTimeCard mediaTimeCard = default!;

    /// <summary>
    /// Starts as an empty InterestTable so the computed properties have an object to read before
    /// the parent sets the parameter; every read of Table in this class uses the null-forgiving
    /// operator, so it must be non-null whenever the component renders.
    /// </summary>
    private Models.ViewModels.InterestTable? _table = new();

    [Parameter]
    public Models.ViewModels.InterestTable? Table
    {
        get => _table;
        set => _table = value;
    }

    /// <summary>
    /// Runs once, before the first BuildRenderTree call, so the header's aria-pressed reads always
    /// find a constructed card tagged with ChartCards.Interest.
    /// </summary>
    protected override void OnInitialized()
    {
        mediaTimeCard = new()
        {
            Card = ChartCards.Interest,
        };
    }

    /// <summary>
    /// Each sequence number identifies one fixed position in this source for Blazor's diffing, so
    /// numbers must stay constant and not be reused when editing; conditional branches keep their
    /// own numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Background", Background.Light);
        builder.AddAttribute(2, "Size", Size.Large);
        builder.AddAttribute(3, "Class", "mt-4 mr-3 mb-5 ml-3");
        // Hidden is true only when not loading and both row sets are empty, so the card stays
        // visible during loading and the Loading indicator in the header can show.
        builder.AddAttribute(4, "Hidden", IsInterestTableHidden);
        builder.AddAttribute(5, "ChildContent", new RenderFragment(BuildCardContent));
        builder.CloseComponent();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(6);
        builder.AddAttribute(7, "Class", "d-flex justify-content-between");
        builder.AddAttribute(8, "ChildContent", new RenderFragment(BuildCardHeader));
        builder.CloseComponent();
        // The gap from 8 to 37 exists because 9 through 36 belong to the header fragment, which
        // keeps every number in the component tied to exactly one source position.
        builder.AddMarkupContent(37, "\r\n    ");
        builder.OpenComponent<CardBody>(38);
        builder.AddAttribute(39, "Class", "layout-table d-flex flex-wrap");
        builder.AddAttribute(40, "ChildContent", new RenderFragment(BuildCardBody));
        builder.CloseComponent();
    }

    private void BuildCardHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "header--left");
        builder.AddContent(11, CardTitle);
        builder.AddMarkupContent(12, "\r\n            ");
        builder.OpenComponent<Loading>(13);
        builder.AddAttribute(14, "IsLoading", IsLoading);
        builder.AddAttribute(15, "Class", "ml-3");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n        ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "header--right");
        // Without a bound callback, neither the "Visa:" label nor the buttons render; the Info
        // popup below renders either way.
        if (ShowTimeToggle)
        {
            builder.AddMarkupContent(19, "<span class=\"info-text mr-1\">Visa:</span>\r\n                ");

            builder.OpenElement(20, "button");
            builder.AddAttribute(21, "class", "text-btn");
            builder.AddAttribute(22, "data-toggle-group", "filter-week-day");
            // The two buttons use negated values of the same flag, so exactly one of them reads as
            // pressed at any time.
            builder.AddAttribute(23, "aria-pressed", (!mediaTimeCard.IsDaily).ToLowerString());
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after the handler finishes, which refreshes both aria-pressed values.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetMediaTimeDaily(false)));
            builder.AddContent(25, "Vecka");
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n                ");

            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "class", "text-btn");
            builder.AddAttribute(29, "data-toggle-group", "filter-week-day");
            builder.AddAttribute(30, "aria-pressed", mediaTimeCard.IsDaily.ToLowerString());
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetMediaTimeDaily(true)));
            builder.AddContent(32, "Dag");
            builder.CloseElement();
        }
        // The info popup's text is supplied as a fragment, so the Info component decides when to
        // render it.
        builder.OpenComponent<Info>(33);
        builder.AddAttribute(34, "TextTemplate", new RenderFragment(infoBuilder =>
        {
            infoBuilder.AddMarkupContent(35, "<h2>Intresse:</h2>\r\n                    ");
            infoBuilder.AddMarkupContent(36, "<p>Läsarnas/besökarnas intresse (ganska/mycket intresserade). Visar hur intresserade mediets läsarna/besökarna, alternativt läsare/besökare i vald målgrupp, är av olika saker. Siffrorna visas i tusental samt i index (jämförelse mot Sveriges befolkning 16–80 år)</p>");
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildCardBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(41, "div");
        // When InterestTableSizeClass is null, the concatenation yields "layout-table " with a
        // trailing space, and the first table spans the body alone; "cols-2" is added only when
        // both row sets are non-empty.
        builder.AddAttribute(42, "class", "layout-table " + InterestTableSizeClass);
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "cols-2-header");
        builder.AddMarkupContent(45, "\r\n                Mediets målgrupp\r\n                ");
        builder.OpenElement(46, "span");
        builder.AddAttribute(47, "class", "source");
        // Both the audience panel and the target-group panel show the same Table.Source value.
        builder.AddContent(48, Table!.Source);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n            ");

        // The generic Table component receives the rows plus three fragments: column widths of
        // 50/25/25 percent, a header row, and a per-row template.
        builder.OpenComponent<Table<InterestTableRow>>(50);
        builder.AddAttribute(51, "Items", Table!.InterestTableRows);
        builder.AddAttribute(52, "ColGroup", new RenderFragment(colBuilder =>
        {
            colBuilder.AddMarkupContent(53, "<col style=\"width: 50%;\">\r\n                    <col style=\"width: 25%;\">\r\n                    <col style=\"width: 25%;\">");
        }));
        builder.AddAttribute(54, "HeadContent", new RenderFragment(headBuilder =>
        {
            headBuilder.OpenElement(55, "tr");
            headBuilder.AddAttribute(56, "role", "row");
            headBuilder.AddMarkupContent(57, "<th role=\"columnheader\"></th>\r\n                        ");
            headBuilder.OpenComponent<TableHead<InterestTableRow>>(58);
            headBuilder.AddAttribute(59, "Title", "Index");
            headBuilder.AddAttribute(60, "Field", "Index");
            headBuilder.AddAttribute(61, "Align", Align.Right);
            headBuilder.CloseComponent();
            headBuilder.AddMarkupContent(62, "\r\n                        ");
            headBuilder.OpenComponent<TableHead<InterestTableRow>>(63);
            headBuilder.AddAttribute(64, "Title", "Räckvidd");
            headBuilder.AddAttribute(65, "Field", "Reach");
            headBuilder.AddAttribute(66, "Align", Align.Right);
            headBuilder.CloseComponent();
            headBuilder.CloseElement();
        }));
        // The RowTemplate is invoked once per item in Items and renders the label, then the
        // preformatted index and reach, with the two numeric cells right-aligned to match their
        // headers.
        builder.AddAttribute(67, "RowTemplate", new RenderFragment<InterestTableRow>(item => rowBuilder =>
        {
            rowBuilder.OpenComponent<TableData>(68);
            rowBuilder.AddAttribute(69, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(70, item.Label)));
            rowBuilder.CloseComponent();
            rowBuilder.AddMarkupContent(71, "\r\n                    ");
            rowBuilder.OpenComponent<TableData>(72);
            rowBuilder.AddAttribute(73, "Align", Align.Right);
            rowBuilder.AddAttribute(74, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(75, item.FormattedIndex)));
            rowBuilder.CloseComponent();
            rowBuilder.AddMarkupContent(76, "\r\n                    ");
            rowBuilder.OpenComponent<TableData>(77);
            rowBuilder.AddAttribute(78, "Align", Align.Right);
            rowBuilder.AddAttribute(79, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(80, item.FormattedReach)));
            rowBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(81, "\r\n            ");
        // The footer legend is static markup, identical under both tables.
        builder.AddMarkupContent(82, "<div class=\"card--large-footer d-flex justify-content-between align-items-end\"><div class=\"footer--left\"><span class=\"source\">Index 100 = svenskar 16-80 år</span>\r\n                    <span class=\"source\">Intressen = Ganska/mycket intresserade</span>\r\n                    <span class=\"source\">Räckvidd = anges i tusental ('000)</span></div>\r\n                <div class=\"footer--right text-right\"></div></div>");
        builder.CloseElement();

        // The target-group panel renders only when filtered rows exist; in that case
        // InterestTableSizeClass also yields cols-2 as long as the main rows are non-empty.
        if (Table!.AnyFilteredInterestTableRows)
        {
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "layout-table cols-2 border-left");
            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "cols-2-header");
            builder.AddMarkupContent(87, "\r\n                    Vald målgrupp\r\n                    ");
            builder.OpenElement(88, "span");
            builder.AddAttribute(89, "class", "source");
            builder.AddContent(90, Table!.Source);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(91, "\r\n                ");

            builder.OpenComponent<Table<InterestTableRow>>(92);
            // Same column layout, headers and cell template as the first table, but bound to
            // FilteredInterestTableRows.
            builder.AddAttribute(93, "Items", Table!.FilteredInterestTableRows);
            builder.AddAttribute(94, "ColGroup", new RenderFragment(colBuilder =>
            {
                colBuilder.AddMarkupContent(95, "<col style=\"width: 50%;\">\r\n                        <col style=\"width: 25%;\">\r\n                        <col style=\"width: 25%;\">");
            }));
            builder.AddAttribute(96, "HeadContent", new RenderFragment(headBuilder =>
            {
                headBuilder.AddMarkupContent(97, "<th role=\"columnheader\"></th>\r\n                        ");
                headBuilder.OpenComponent<TableHead<InterestTableRow>>(98);
                headBuilder.AddAttribute(99, "Title", "Index");
                headBuilder.AddAttribute(100, "Field", "Index");
                headBuilder.AddAttribute(101, "Align", Align.Right);
                headBuilder.CloseComponent();
                headBuilder.AddMarkupContent(102, "\r\n                        ");
                headBuilder.OpenComponent<TableHead<InterestTableRow>>(103);
                headBuilder.AddAttribute(104, "Title", "Räckvidd");
                headBuilder.AddAttribute(105, "Field", "Reach");
                headBuilder.AddAttribute(106, "Align", Align.Right);
                headBuilder.CloseComponent();
            }));
            builder.AddAttribute(107, "RowTemplate", new RenderFragment<InterestTableRow>(item => rowBuilder =>
            {
                rowBuilder.OpenComponent<TableData>(108);
                rowBuilder.AddAttribute(109, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(110, item.Label)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(111, "\r\n                        ");
                rowBuilder.OpenComponent<TableData>(112);
                rowBuilder.AddAttribute(113, "Align", Align.Right);
                rowBuilder.AddAttribute(114, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(115, item.FormattedIndex)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(116, "\r\n                        ");
                rowBuilder.OpenComponent<TableData>(117);
                rowBuilder.AddAttribute(118, "Align", Align.Right);
                rowBuilder.AddAttribute(119, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(120, item.FormattedReach)));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(121, "\r\n                ");
            builder.AddMarkupContent(122, "<div class=\"card--large-footer d-flex justify-content-between align-items-end\"><div class=\"footer--left\"><span class=\"source\">Index 100 = svenskar 16-80 år</span>\r\n                        <span class=\"source\">Intressen = Ganska/mycket intresserade</span>\r\n                        <span class=\"source\">Räckvidd = anges i tusental ('000)</span></div>\r\n                    <div class=\"footer--right text-right\"></div></div>");
            builder.CloseElement();
        }
    }

    /// <summary>
    /// The flag is set before the callback is awaited, so the parent receives the card already in
    /// its new state; clicking the already pressed button still invokes the callback with an
    /// unchanged value.
    /// </summary>
    private async Task SetMediaTimeDaily(bool isDaily)
    {
        mediaTimeCard.IsDaily = isDaily;

        // The callback receives the shared instance, so a parent that keeps the reference will
        // also see later toggles.
        await OnToggleDataDaily.InvokeAsync(mediaTimeCard);
    }

    /// <summary>
    /// HasDelegate is false when no handler was bound, which hides the toggle in the header.
    /// </summary>
    public bool ShowTimeToggle => OnToggleDataDaily.HasDelegate;

    /// <summary>
    /// Example: with 10 main rows and 0 filtered rows the result is null and the single table fills
    /// the body; with 10 and 10 it is "cols-2", so the two panels sit side by side.
    /// </summary>
    public string? InterestTableSizeClass
    {
        get
        {
            return Table!.AnyInterestTableRows && Table!.AnyFilteredInterestTableRows ? "cols-2" : null;
        }
    }

    /// <summary>
    /// Both null and "" fall back to the fixed default heading; any other value, including
    /// whitespace, is shown as given.
    /// </summary>
    public string CardTitle => String.IsNullOrEmpty(Title) ? "Topp 10 Intressen" : Title;

    /// <summary>
    /// Example: IsLoading false, AnyInterestTableRows false, AnyFilteredInterestTableRows false
    /// gives true, so the card hides. If either row set has rows, or IsLoading is true, it gives
    /// false and the card shows.
    /// </summary>
    public bool IsInterestTableHidden => !IsLoading && !Table!.AnyInterestTableRows && !Table!.AnyFilteredInterestTableRows;
}
