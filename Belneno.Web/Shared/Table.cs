/*
 * Renders a generic table from Items and row templates and keeps its own sort state for header
 * components. The table cascades itself to HeadContent, where TableHead reads CurrentSortColumn
 * and IsSortedAscending and calls SortTable on a click. SortTable replaces Items with a reordered
 * copy. SetParametersAsync clears the sort when the parent passes a different list, and
 * OnParametersSet reapplies a kept sort when the same list comes again. SortingDefault is applied
 * only once, in OnInitialized.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared
{
    [Authorize]
    [CascadingTypeParameter(nameof(TItem))]
	public class Table<TItem> : CommonComponentBase
	{
        [Parameter]
        public RenderFragment EmptyContent { get; set; }

        [Parameter]
        public RenderFragment ColGroup { get; set; }

        [Parameter]
        public RenderFragment HeadContent { get; set; }

        [Parameter]
        public RenderFragment<TItem> RowTemplate { get; set; }

        [Parameter]
        public IList<TItem> Items { get; set; }

        [Parameter]
        public bool LoadAll { get; set; }

        [Parameter]
        public string SortingDefault { get; set; }

        /// <summary>
        /// Null means no column is sorted. Otherwise it holds the property name last passed to
        /// SortTable.
        /// </summary>
        public string CurrentSortColumn;

        public bool IsSortedAscending;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if(!Hidden)
            {
                // A null or empty list renders EmptyContent if it is given and otherwise nothing,
                // not even the table element.
                if (Items == null || !Items.Any())
                {
                    if (EmptyContent != null)
                    {
                        __builder.AddContent(0, EmptyContent);
                    }
                }
                else
                {
                    __builder.OpenElement(1, "table");
                    __builder.AddAttribute(2, "role", "table");
                    __builder.AddAttribute(3, "class", ClassNames);
                    __builder.AddAttribute(4, "style", StyleNames);

                    if (ColGroup != null)
                    {
                        __builder.OpenElement(5, "colgroup");
                        __builder.AddContent(6, ColGroup);
                        __builder.CloseElement();
                    }

                    __builder.OpenElement(7, "thead");
                    __builder.AddAttribute(8, "role", "rowgroup");
                    // Cascading this instance is what lets each TableHead inside HeadContent reach
                    // SortTable and the sort state.
                    __builder.OpenComponent<CascadingValue<Table<TItem>>>(9);
                    __builder.AddAttribute(10, "Value", this);
                    __builder.AddAttribute(11, "ChildContent", (RenderFragment)((__builder2) =>
                    {
                        __builder2.AddContent(12, HeadContent);
                        return;
                    }));
                    __builder.CloseComponent();
                    __builder.CloseElement();

                    __builder.AddMarkupContent(13, "\r\n            ");
                    __builder.OpenElement(14, "tbody");
                    __builder.AddAttribute(15, "role", "rowgroup");
                    __builder.OpenComponent<Loop<TItem>>(16);
                    __builder.AddAttribute(17, "Items", Items);
                    // Loop gets the inverted flag, so LoadAll true turns Virtualize off.
                    __builder.AddAttribute(18, "Virtualize", !LoadAll);
                    __builder.AddAttribute(19, "ChildContent", (RenderFragment<TItem>)((item) => (__builder2) =>
                    {
                        __builder2.OpenElement(20, "tr");
                        __builder2.AddAttribute(21, "role", "row");
                        // Keying each row by its item lets the diff move existing rows when the
                        // order changes. The same item twice in Items would be a duplicate key,
                        // which Blazor rejects.
                        __builder2.SetKey(item);
                        __builder2.AddContent(22, RowTemplate(item));
                        __builder2.CloseElement();
                    }));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }
        }

        protected override void OnInitialized()
        {
            if(!string.IsNullOrEmpty(SortingDefault) && Items != null)
            {
                SortTable(SortingDefault);
            }

            base.OnInitialized();
        }

        /// <summary>
        /// The list reference last received from the parent, used only to tell a new list apart
        /// from the same one passed again.
        /// </summary>
        private IList<TItem> givenItems;

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // A new list from the parent comes in its own order, so the sort state is cleared.
            if (parameters.TryGetValue<IList<TItem>>(nameof(Items), out var items) && items != givenItems)
            {
                givenItems = items;
                CurrentSortColumn = null;
            }

            return base.SetParametersAsync(parameters);
        }

        protected override void OnParametersSet()
        {
            // A parent re-render passes its unsorted list again, so the current sort is applied
            // again to keep the rows in line with the sort state.
            if (CurrentSortColumn != null && Items != null)
            {
                var columnName = CurrentSortColumn;
                // The parent's list is replaced by a sorted copy in the stored direction. For
                // example, after two clicks on one column, a parent re-render still shows the rows
                // descending.
                Items = IsSortedAscending
                    ? Items.OrderBy(x => x.GetType().GetProperty(columnName).GetValue(x, null)).ToList()
                    : Items.OrderByDescending(x => x.GetType().GetProperty(columnName).GetValue(x, null)).ToList();
            }

            base.OnParametersSet();
        }

        internal void SortTable(string columnName)
        {
            // A new column starts ascending, and clicking the same column again flips the
            // direction. So three clicks on Name give ascending, descending, then ascending.
            if (columnName != CurrentSortColumn)
            {
                // columnName must name a public property of each item's runtime type. OrderBy is
                // stable, so rows with equal values keep their prior order.
                Items = Items.OrderBy(x => x.GetType().GetProperty(columnName).GetValue(x, null)).ToList();
                CurrentSortColumn = columnName;
                IsSortedAscending = true;
            }
            else
            {
                if (IsSortedAscending)
                {
                    Items = Items.OrderByDescending(x => x.GetType().GetProperty(columnName).GetValue(x, null)).ToList();
                }
                else
                {
                    Items = Items.OrderBy(x => x.GetType().GetProperty(columnName).GetValue(x, null)).ToList();
                }

                IsSortedAscending = !IsSortedAscending;
            }

            // Needed because the call comes from a header's click handler, which re-renders that
            // header, not this table.
            StateHasChanged();
        }
    }
}
