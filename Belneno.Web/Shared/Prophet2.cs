/*
 * Renders a searchable single-select dropdown over a key-to-label dictionary and reports each pick
 * back through SelectedChanged. OnParametersSet copies the dictionary once into a private list of
 * ListItem rows, and every handler then edits that list and a few shared flags: isOpen,
 * typedInput, isInside and isToggle. Typing filters the rows through ListItems, which the menu
 * renders either with Virtualize or with Loop. Mouse-over handlers record whether the pointer is
 * over the select area or over the toggle button. The focus handlers read those flags, so a click
 * on an option or on the toggle is not undone by the input losing focus first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web.Virtualization;

namespace Belneno.Web.Shared
{
    [Authorize]
    public class Prophet2<TItem> : ComponentBase
    {
        /// <summary>
        /// Shown as placeholder text while nothing is selected and nothing is typed.
        /// </summary>
        [Parameter]
        public string SearchText { get; set; } = "Select..";
        /// <summary>
        /// Keys are the values handed back through SelectedChanged; the strings are the labels
        /// shown and searched.
        /// </summary>
        [Parameter]
        public Dictionary<TItem, string> Items { get; set; }
        [Parameter]
        public TItem Selected { get; set; }
        [Parameter]
        public EventCallback<TItem> SelectedChanged { get; set; }
        /// <summary>
        /// When true, picking an option leaves the menu open and keeps the typed filter.
        /// </summary>
        [Parameter]
        public bool StayOpen { get; set; }
        [Parameter]
        public bool IsDisabled { get; set; }
        /// <summary>
        /// Chooses Virtualize over Loop to render the menu rows.
        /// </summary>
        [Parameter]
        public bool IsVirtualize { get; set; }

        /// <summary>
        /// Captured during rendering, so FocusInput can only move focus after the first render.
        /// </summary>
        ElementReference pInput;
        string typedInput;
        string currentValue;
        List<ListItem> listItems;
        bool isOpen;
        /// <summary>
        /// True while the pointer is over the value area or the menu list; losing focus inside this
        /// area refocuses the input instead of closing.
        /// </summary>
        bool isInside;
        /// <summary>
        /// True while the pointer is over the dropdown button, so losing focus leaves the open
        /// state to that button's click handler.
        /// </summary>
        bool isToggle;
        /// <summary>
        /// Case-insensitive substring filter over the rows, rebuilt as a new list on each read; an
        /// empty filter returns every row. Example: typing "ap" keeps "Apple" and "Grape". It
        /// returns null until the rows exist.
        /// </summary>
        List<ListItem> ListItems =>
                listItems?.Where(x => string.IsNullOrEmpty(typedInput) ? true
                                 : x.Value.ToLower().Contains($"{typedInput?.ToLower()}")).ToList();

        /// <summary>
        /// The rows are built only while listItems is still null, so later changes to Items or
        /// Selected from the parent do not rebuild them. A null or empty Items leaves the list
        /// null.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (Items != null && Items.Any() && listItems == null)
            {
                // Each row starts selected when its key equals Selected under the default equality
                // comparer.
                listItems = Items.Select(x => new ListItem
                {
                    Key = x.Key
                    ,
                    Value = x.Value
                    ,
                    IsSelected = EqualityComparer<TItem>.Default.Equals(Selected, x.Key)
                }).ToList();
                // SingleOrDefault leaves currentValue null when no key matches Selected, so the
                // placeholder shows.
                currentValue = listItems.SingleOrDefault(x => x.IsSelected)?.Value;
            }
        }
        /// <summary>
        /// Focus moves to the input only when opening. ResetItems runs in both directions, clearing
        /// the filter and moving the highlight back to the selected row.
        /// </summary>
        void OnToggleOpen()
        {
            if (IsDisabled) return;
            isOpen = !isOpen;
            if (isOpen) { FocusInput(); }
            ResetItems();
        }
        /// <summary>
        /// Clears the local selection, label and open state; it does not raise SelectedChanged.
        /// </summary>
        void OnClearSelected()
        {
            Selected = default;
            currentValue = string.Empty;
            isOpen = false;
            listItems.ForEach(x => { x.IsSelected = false; });
        }
        void OnClearTyped()
        {
            isOpen = false;
            ClearTyped();
        }
        /// <summary>
        /// Sets the new key and label, closes the menu unless StayOpen is set, and marks exactly
        /// the clicked row as selected before notifying the parent.
        /// </summary>
        void OnSelectItem(ListItem item)
        {
            Selected = item.Key;
            currentValue = item.Value;
            isOpen = StayOpen ? true : false;
            // When the menu closes, isInside is also cleared so the next focus-in does not reopen
            // it.
            isInside = isOpen;
            if (!StayOpen) { ClearTyped(); }
            foreach (var i in listItems)
            {
                // Items are matched by their keys under the default comparer.
                i.IsSelected = EqualityComparer<TItem>.Default.Equals(i.Key, item.Key);
            }
            // The returned task is not awaited, so the handler finishes before the parent's
            // callback does.
            SelectedChanged.InvokeAsync(Selected);
        }
        /// <summary>
        /// Focus alone opens the menu only while the pointer is inside the select area, so keyboard
        /// focus does not pop it open.
        /// </summary>
        void OnFocusInput()
        {
            if (isInside) isOpen = true;
        }
        /// <summary>
        /// Order matters. The toggle check comes first, so a click on the dropdown button is
        /// handled by OnToggleOpen rather than closed here and reopened there.
        /// </summary>
        void OnLoseFocusInput()
        {
            if (isToggle) return;

            if (!isInside)
            {
                isOpen = false;
                ResetItems();
            }
            else
            {
                // Focus leaves the input because the user clicked inside the control, for example
                // on an option, so the input takes focus back and the menu stays open for that
                // click.
                FocusInput();
            }
        }
        /// <summary>
        /// Highlights the hovered row and clears the highlight on every other row by key
        /// comparison.
        /// </summary>
        void MarkItem(ListItem item)
        {
            foreach (var i in listItems)
            {
                i.IsFocused = EqualityComparer<TItem>.Default.Equals(i.Key, item.Key);
            }
        }
        /// <summary>
        /// Clears the filter and puts the highlight on the selected row, or on the first row when
        /// none is selected. A non-null list always has at least one row, because it is built only
        /// from a non-empty Items.
        /// </summary>
        void ResetItems()
        {
            typedInput = string.Empty;
            if (listItems == null) return;
            listItems.ForEach(x => { x.IsFocused = false; });
            var first = listItems.SingleOrDefault(x => x.IsSelected);
            if (first == null)
            {
                listItems.First().IsFocused = true;
            }
            else
            {
                first.IsFocused = true;
            }

        }
        /// <summary>
        /// The returned task is not awaited; focusing is skipped while disabled.
        /// </summary>
        void FocusInput()
        {
            if (IsDisabled) return;
            pInput.FocusAsync();
        }
        void OnMouseInSelectArea()
        {
            isInside = true;
        }
        void OnMouseOutSelectArea()
        {
            isInside = false;
        }
        void OnMouseInToggleArea()
        {
            isToggle = true;
        }
        void OnMouseOutToggleArea()
        {
            isToggle = false;
        }
        void ClearTyped()
        {
            typedInput = string.Empty;
        }
        string DisabledClass() => IsDisabled ? "is-disabled" : string.Empty;
        string FocusedControlClass() => isOpen ? "is-open" : string.Empty;
        /// <summary>
        /// Selected takes priority over focused. Null when neither applies, which leaves only the
        /// base option class.
        /// </summary>
        string FocusedOptionClass(ListItem opt) =>
               opt.IsSelected ? "is-selected" : (opt.IsFocused ? "is-focused" : null);
        string FlippedClass() => isOpen ? "xFlipped" : string.Empty;
        /// <summary>
        /// Grows the input with its text at 12px per character, keeping it at 2px when empty.
        /// Example: "abc" gives width:36px.
        /// </summary>
        string InputFocusStyle() => $"width:{(string.IsNullOrEmpty(typedInput) ? 2 : typedInput.Length * 12)}px;";
        /// <summary>
        /// One menu row; IsFocused is the hover highlight, and IsSelected marks the row whose key
        /// equals Selected.
        /// </summary>
        class ListItem
        {
            public TItem Key { get; set; }
            public string Value { get; set; }
            public bool IsFocused { get; set; }
            public bool IsSelected { get; set; }
        }
        /// <summary>
        /// Builds the closed control: the value area, the input and the buttons. The menu below it
        /// is added only while isOpen is true.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "prophet-container " + FocusedControlClass());
            __builder.AddAttribute(2, "b-w71nh5omfk");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "prophet-control " + DisabledClass());
            __builder.AddAttribute(5, "b-w71nh5omfk");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "prophet-value-container");
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(FocusInput)));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(9, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnMouseInSelectArea)));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(10, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnMouseOutSelectArea)));
            __builder.AddAttribute(11, "b-w71nh5omfk");
            // While text is typed, the current value and the placeholder are both hidden, so only
            // the input text shows.
            if (string.IsNullOrEmpty(typedInput))
            {
                if (!string.IsNullOrEmpty(currentValue))
                {
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "prophet-value " + DisabledClass());
                    __builder.AddAttribute(14, "b-w71nh5omfk");
                    __builder.AddContent(15, currentValue);
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(16, "div");
                    __builder.AddAttribute(17, "class", "prophet-placeholder");
                    __builder.AddAttribute(18, "b-w71nh5omfk");
                    __builder.AddContent(19, SearchText);
                    __builder.CloseElement();
                }
            }
            __builder.OpenElement(20, "input");
            __builder.AddAttribute(21, "class", "prophet-input");
            __builder.AddAttribute(22, "style", InputFocusStyle());
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(23, "onfocusin", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, new Action(OnFocusInput)));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(24, "onfocusout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, new Action(OnLoseFocusInput)));
            // The value binds to typedInput and oninput writes back on every keystroke. Each
            // keystroke re-renders, and ListItems re-filters on that render.
            __builder.AddAttribute(25, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(typedInput));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.ChangeEventArgs>(26, "oninput", Microsoft.AspNetCore.Components.EventCallbackFactoryBinderExtensions.CreateBinder(Microsoft.AspNetCore.Components.EventCallback.Factory, this, new Action<string>(__value => { typedInput = __value; }), typedInput));
            __builder.SetUpdatesAttributeName("value");
            __builder.AddAttribute(27, "b-w71nh5omfk");
            __builder.AddElementReferenceCapture(28, __value => { pInput = __value; });
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(29, "\r\n        ");
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "prophet-buttons");
            __builder.AddAttribute(32, "b-w71nh5omfk");
            // The clear button appears only when something is selected and the control is enabled.
            if (!string.IsNullOrEmpty(currentValue) && !IsDisabled)
            {
                __builder.OpenElement(33, "div");
                __builder.AddAttribute(34, "class", "prophet-button clear " + DisabledClass());
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(35, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnClearSelected)));
                __builder.AddAttribute(36, "b-w71nh5omfk");
                __builder.AddMarkupContent(37, "<svg height=\"20\" width=\"20\" viewBox=\"0 0 20 20\" aria-hidden=\"true\" focusable=\"false\" b-w71nh5omfk><path d=\"M14.348 14.849c-0.469 0.469-1.229 0.469-1.697 0l-2.651-3.030-2.651 3.029c-0.469 0.469-1.229 0.469-1.697 0-0.469-0.469-0.469-1.229 0-1.697l2.758-3.15-2.759-3.152c-0.469-0.469-0.469-1.228 0-1.697s1.228-0.469 1.697 0l2.652 3.031 2.651-3.031c0.469-0.469 1.228-0.469 1.697 0s0.469 1.229 0 1.697l-2.758 3.152 2.758 3.15c0.469 0.469 0.469 1.229 0 1.698z\" b-w71nh5omfk></path></svg>");
                __builder.CloseElement();
            }
            __builder.AddMarkupContent(38, "<span class=\"prophet-seperator\" b-w71nh5omfk></span>\r\n            ");
            __builder.OpenElement(39, "div");
            __builder.AddAttribute(40, "class", "prophet-button dropdown " + DisabledClass());
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(41, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnToggleOpen)));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(42, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnMouseInToggleArea)));
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(43, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnMouseOutToggleArea)));
            __builder.AddAttribute(44, "b-w71nh5omfk");
            __builder.OpenElement(45, "svg");
            __builder.AddAttribute(46, "class", FlippedClass());
            __builder.AddAttribute(47, "height", "20");
            __builder.AddAttribute(48, "width", "20");
            __builder.AddAttribute(49, "viewBox", "0 0 20 20");
            __builder.AddAttribute(50, "aria-hidden", "true");
            __builder.AddAttribute(51, "focusable", "false");
            __builder.AddAttribute(52, "b-w71nh5omfk");
            __builder.AddMarkupContent(53, "<path d=\"M4.516 7.548c0.436-0.446 1.043-0.481 1.576 0l3.908 3.747 3.908-3.747c0.533-0.481 1.141-0.446 1.574 0 0.436 0.445 0.408 1.197 0 1.615-0.406 0.418-4.695 4.502-4.695 4.502-0.217 0.223-0.502 0.335-0.787 0.335s-0.57-0.112-0.789-0.335c0 0-4.287-4.084-4.695-4.502s-0.436-1.17 0-1.615z\" b-w71nh5omfk></path>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // Mouse-over on the menu list also sets isInside, so clicking a row does not close the
            // menu on focus-out before the click lands.
            if (isOpen)
            {
                __builder.OpenElement(54, "div");
                __builder.AddAttribute(55, "class", "prophet-menu");
                __builder.AddAttribute(56, "b-w71nh5omfk");
                __builder.OpenElement(57, "div");
                __builder.AddAttribute(58, "class", "prophet-menu-list");
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(59, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnMouseInSelectArea)));
                __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(60, "onmouseout", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(OnMouseOutSelectArea)));
                __builder.AddAttribute(61, "b-w71nh5omfk");
                // ListItems is null until the rows have been built, and then no rows render.
                if (ListItems != null)
                {
                    if (IsVirtualize)
                    {
                        // Virtualize takes an ICollection, which the List from ListItems
                        // satisfies. Each row hover-highlights through MarkItem and selects
                        // through OnSelectItem.
                        __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.Virtualization.Virtualize<Belneno.Web.Shared.Prophet2<TItem>.ListItem>>(62);
                        __builder.AddAttribute(63, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.ICollection<Belneno.Web.Shared.Prophet2<TItem>.ListItem>>(ListItems));
                        __builder.AddAttribute(64, "ChildContent", 
                                         (RenderFragment<Prophet2<TItem>.ListItem>)((item) => (__builder2) => {
                                             __builder2.OpenElement(65, "div");
                                             __builder2.AddAttribute(66, "class", "prophet-select-option " + FocusedOptionClass(item));
                                             __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(67, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => MarkItem(item))));
                                             __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(68, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => OnSelectItem(item))));
                                             __builder2.AddAttribute(69, "b-w71nh5omfk");
                                             __builder2.AddContent(70, item.Value);
                                             __builder2.CloseElement();
                                         }
                                         ));
                        __builder.CloseComponent();
                    }
                    else
                    {
                        // Same per-row markup and handlers as the virtualized branch, handed to
                        // Loop as an IEnumerable.
                        __builder.OpenComponent<Loop<Belneno.Web.Shared.Prophet2<TItem>.ListItem>>(71);
                        __builder.AddAttribute(72, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<Belneno.Web.Shared.Prophet2<TItem>.ListItem>>(ListItems));
                        __builder.AddAttribute(73, "ChildContent", 
                                               (RenderFragment<Prophet2<TItem>.ListItem>)((item) => (__builder2) => {
                                                   __builder2.OpenElement(74, "div");
                                                   __builder2.AddAttribute(75, "class", "prophet-select-option " + FocusedOptionClass(item));
                                                   __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(76, "onmouseover", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => MarkItem(item))));
                                                   __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(77, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new Action(() => OnSelectItem(item))));
                                                   __builder2.AddAttribute(78, "b-w71nh5omfk");
                                                   __builder2.AddContent(79, item.Value);
                                                   __builder2.CloseElement();
                                               }
                                               ));
                        __builder.CloseComponent();
                    }
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
