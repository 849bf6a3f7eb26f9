/*
 * Renders a light, large card holding a nine-column table of TS circulation rows for a household
 * model, with the render tree written in C#. BuildRenderTree lays out the card and passes its
 * header and body to RenderHeader and RenderBody. Those pass IsLoading to a Loading indicator and
 * Model.TsTableRows to a generic Table. AddHead and AddCell wrap each header and cell in a render
 * region, so their inner sequence numbers can restart at zero on every call.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class HouseholdTsTablePartial : ComponentBase
    {
        [Parameter]
        public HouseholdVM Model { get; set; } = new HouseholdVM();
        [Parameter] public bool IsLoading { get; set; }

        /// <summary>
        /// True only when not loading and the model reports no rows. Example: IsLoading=false and
        /// AnyTsTableRows=false gives true, while IsLoading=true always gives false. A null Model
        /// makes the left side null, and null == false is false, so the card stays visible.
        /// </summary>
        private bool IsTsTableHidden => !IsLoading && Model?.AnyTsTableRows == false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Size", Size.Large);
            builder.AddAttribute(2, "Background", Background.Light);
            builder.AddAttribute(3, "Class", "mt-4 mr-3 mb-5 ml-3");
            builder.AddAttribute(4, "Hidden", IsTsTableHidden);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardHeader>(6);
                card.AddAttribute(7, "Class", "d-flex justify-content-between");
                card.AddAttribute(8, "ChildContent", (RenderFragment)RenderHeader);
                card.CloseComponent();
                card.OpenComponent<CardBody>(9);
                card.AddAttribute(10, "Class", "layout-table d-flex flex-wrap");
                card.AddAttribute(11, "ChildContent", (RenderFragment)RenderBody);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder header)
        {
            header.OpenElement(0, "div");
            header.AddAttribute(1, "class", "header--left");
            header.AddContent(2, "TS-upplaga - Dagspress ");
            // The Loading indicator sits beside the title text and gets the same IsLoading flag
            // that keeps the card visible during a load.
            header.OpenComponent<Loading>(3);
            header.AddAttribute(4, "IsLoading", IsLoading);
            header.AddAttribute(5, "Class", "ml-3");
            header.CloseComponent();
            header.CloseElement();
            header.OpenElement(6, "div");
            header.AddAttribute(7, "class", "header--right");
            header.OpenComponent<Info>(8);
            header.CloseComponent();
            header.CloseElement();
        }

        private void RenderBody(RenderTreeBuilder body)
        {
            body.OpenElement(0, "div");
            body.AddAttribute(1, "class", "card--large-row");
            body.CloseElement();
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "layout-table");
            body.OpenComponent<Table<TsTableRow>>(4);
            body.AddAttribute(5, "Items", Model?.TsTableRows);
            body.AddAttribute(6, "HeadContent", (RenderFragment)(head =>
            {
                head.OpenElement(0, "tr");
                head.AddAttribute(1, "role", "row");
                // Each AddHead call takes one outer sequence number, 2 through 10. The nine
                // columns must stay in the same order as the nine AddCell calls in RowTemplate,
                // and numeric columns are right-aligned in both places.
                AddHead(head, 2, "År", "Period");
                AddHead(head, 3, "Region", "RegionName");
                AddHead(head, 4, "Mediatitel", "MediaName");
                AddHead(head, 5, "Folkmängd", "RegionPopulation", Align.Right);
                AddHead(head, 6, "Hushåll", "RegionHouseholds", Align.Right);
                AddHead(head, 7, "Upplaga", "Circulation", Align.Right);
                AddHead(head, 8, "Hushållstäckning", "Coverage", Align.Right);
                AddHead(head, 9, "Räckvidd %", "ReachPct", Align.Right);
                AddHead(head, 10, "Räckvidd", "Reach", Align.Right);
                head.CloseElement();
            }));
            // The RenderFragment<TsTableRow> is curried: the table supplies each item and gets
            // back a fragment that writes that row's cells, so sequence numbers restart at 0.
            // Three columns show Formatted properties while their headers name other fields.
            body.AddAttribute(7, "RowTemplate", (RenderFragment<TsTableRow>)(item => row =>
            {
                AddCell(row, 0, item.Period);
                AddCell(row, 1, item.RegionName);
                AddCell(row, 2, item.MediaName);
                AddCell(row, 3, item.FormattedRegionPopulation, Align.Right);
                AddCell(row, 4, item.FormattedRegionHouseholds, Align.Right);
                AddCell(row, 5, item.FormattedCirculation, Align.Right);
                AddCell(row, 6, item.Coverage, Align.Right);
                AddCell(row, 7, item.ReachPct, Align.Right);
                AddCell(row, 8, item.Reach, Align.Right);
            }));
            body.CloseComponent();
            body.CloseElement();
        }

        private static void AddHead(RenderTreeBuilder builder, int sequence, string title, string field, Align? align = null)
        {
            // The region gives this call its own sequence space, so the fixed numbers 0 to 3 below
            // can be reused for every header without clashing with the caller's numbers.
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableHead<TsTableRow>>(0);
            // Align is added only when one is given, so otherwise TableHead keeps its own value.
            // Skipping sequence 1 is allowed, since sequence numbers need only increase.
            if (align.HasValue)
            {
                builder.AddAttribute(1, "Align", align.Value);
            }
            builder.AddAttribute(2, "Title", title);
            builder.AddAttribute(3, "Field", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static void AddCell(RenderTreeBuilder builder, int sequence, object value, Align? align = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TableData>(0);
            if (align.HasValue)
            {
                builder.AddAttribute(1, "Align", align.Value);
            }
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
