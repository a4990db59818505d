/*
 * Renders the edit and view form for one daily life boat record. It opens a shared
 * DailyDialog<DailyLifeBoat> and passes it six labelled input rows as child content. Each input is
 * two-way bound to a property of Item, so every user change is written straight into that object
 * through the ValueChanged callbacks, and no copy is kept here. MenuAction sets the mode: when it
 * equals the View menu action, isViewing is true, every input is disabled, and the same flag goes
 * to DailyDialog as IsViewing. Name, status and start date have inline required validators, each
 * tied to its input by a Name string, while NTD, remarks and the record date have none.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment
{
    /// <summary>
    /// Implements IDailyDialog&lt;DailyLifeBoat&gt;; this is the dialog type that LifeBoatsDataGrid
    /// passes to DailyDataGrid as its second type argument.
    /// </summary>
    public class LifeBoatDialog : ComponentBase, IDailyDialog<DailyLifeBoat>
    {
        /// <summary>
        /// The record being shown or edited. It must be non-null before the first render, because
        /// every row reads its properties. Edits change it in place, so the caller sees them
        /// without any save step in this class.
        /// </summary>
        [Parameter]
        public DailyLifeBoat Item { get; set; } = default!;

        /// <summary>
        /// Holds a Commons.MenuAction value as an int. Only the View value is tested here, and any
        /// other value leaves the form editable.
        /// </summary>
        [Parameter]
        public int MenuAction { get; set; }

        /// <summary>
        /// Recomputed on every read, so a new MenuAction from the parent takes effect on the next
        /// render. For example, if MenuAction is the int of MenuAction.View, all six inputs render
        /// disabled.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;


        /// <summary>
        /// No field in this form reads it; it is only passed on to DailyDialog.
        /// </summary>
        [Parameter]
        public IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; } = default!;

        /// <summary>
        /// Builds the markup directly on the render tree. The integer in each call is a sequence
        /// number that Blazor uses to match frames between renders. When adding or moving a row,
        /// keep these numbers as constant literals that are unique and ascending within each
        /// builder.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // DailyDialog wraps everything: the four parameters below configure it, and the
            // ChildContent fragment supplies the form body it displays.
            __builder.OpenComponent<DailyDialog<DailyLifeBoat>>(0);
            __builder.AddComponentParameter(1, "Item", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item));
            __builder.AddComponentParameter(2, "CustomColumns", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(CustomColumns));
            __builder.AddComponentParameter(3, "MenuAction", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(MenuAction));
            __builder.AddComponentParameter(4, "IsViewing", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(isViewing));
            __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // Every row uses the same Bootstrap layout: a padded row holding a col-4 cell with
                // a vertically centred label and a col-8 cell with the input.
                __builder2.OpenElement(6, "div");
                __builder2.AddAttribute(7, "class", "row py-2");
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<RadzenLabel>(10);
                __builder2.AddComponentParameter(11, "class", "dialogTextSize");
                __builder2.AddComponentParameter(12, "Text", "Life Boat Name");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(13, "\n                ");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "col-8");
                // Free-text entry for the name. No Data parameter is set on this autocomplete
                // here.
                __builder2.OpenComponent<RadzenAutoComplete>(16);
                // The required validator below finds this input by this Name. Renaming one without
                // the other detaches the validator from its input.
                __builder2.AddComponentParameter(17, "Name", "LifeBoatName");
                __builder2.AddComponentParameter(18, "class", "w-100");
                __builder2.AddComponentParameter(19, "Placeholder", "Enter name...");
                __builder2.AddComponentParameter(20, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(isViewing));
                // Value, ValueChanged and ValueExpression together form the two-way binding. The
                // value is read from Item, the callback writes the typed text back to
                // Item.LifeBoatName, and the expression tells form validation which field this is.
                __builder2.AddComponentParameter(21, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.LifeBoatName));
                __builder2.AddComponentParameter(22, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.LifeBoatName = __value, Item.LifeBoatName))));
                __builder2.AddComponentParameter(23, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<string>>>(() => Item.LifeBoatName));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(24, "\n                    ");
                // With Popup false, "Name is required" appears as inline text next to the input
                // rather than as a popup. It is shown when the name is left empty.
                __builder2.OpenComponent<RadzenRequiredValidator>(25);
                __builder2.AddComponentParameter(26, "Component", "LifeBoatName");
                __builder2.AddComponentParameter(27, "Text", "Name is required");
                __builder2.AddComponentParameter(28, "Popup", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(29, "\n            ");
                __builder2.OpenElement(30, "div");
                __builder2.AddAttribute(31, "class", "row py-2");
                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<RadzenLabel>(34);
                __builder2.AddComponentParameter(35, "class", "dialogTextSize");
                __builder2.AddComponentParameter(36, "Text", "Status");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(37, "\n                ");
                __builder2.OpenElement(38, "div");
                __builder2.AddAttribute(39, "class", "col-8");
                // The choices come from StatusFilter.Statuses, so the status can only be one of
                // those strings. The selected string is stored in Item.Status.
                __builder2.OpenComponent<RadzenDropDown<string>>(40);
                __builder2.AddComponentParameter(41, "Name", "Status");
                __builder2.AddComponentParameter(42, "Placeholder", "Status");
                __builder2.AddComponentParameter(43, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(isViewing));
                __builder2.AddComponentParameter(44, "Data", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(StatusFilter.Statuses));
                __builder2.AddComponentParameter(45, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.Status));
                __builder2.AddComponentParameter(46, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.Status = __value, Item.Status))));
                __builder2.AddComponentParameter(47, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<string>>>(() => Item.Status));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(48, "\n                    ");
                // Linked to the dropdown through the shared Name "Status"; an empty selection
                // shows "Status is required".
                __builder2.OpenComponent<RadzenRequiredValidator>(49);
                __builder2.AddComponentParameter(50, "Component", "Status");
                __builder2.AddComponentParameter(51, "Text", "Status is required");
                __builder2.AddComponentParameter(52, "Popup", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(53, "\n            ");
                __builder2.OpenElement(54, "div");
                __builder2.AddAttribute(55, "class", "row py-2");
                __builder2.OpenElement(56, "div");
                __builder2.AddAttribute(57, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<RadzenLabel>(58);
                __builder2.AddComponentParameter(59, "class", "dialogTextSize");
                __builder2.AddComponentParameter(60, "Text", "Start Date");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(61, "\n                ");
                __builder2.OpenElement(62, "div");
                __builder2.AddAttribute(63, "class", "col-8");
                // The start date is typed as free text and stored as a string in Item.StartDate.
                // No date format is enforced, unlike the two date pickers below.
                __builder2.OpenComponent<RadzenTextArea>(64);
                __builder2.AddComponentParameter(65, "Name", "StartDate");
                __builder2.AddComponentParameter(66, "class", "w-100");
                __builder2.AddComponentParameter(67, "Placeholder", "Enter start date...");
                __builder2.AddComponentParameter(68, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(isViewing));
                __builder2.AddComponentParameter(69, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.StartDate));
                __builder2.AddComponentParameter(70, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.StartDate = __value, Item.StartDate))));
                __builder2.AddComponentParameter(71, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<string>>>(() => Item.StartDate));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(72, "\n                    ");
                // Required validator keyed to the Name "StartDate"; an empty text area shows
                // "Start date is required".
                __builder2.OpenComponent<RadzenRequiredValidator>(73);
                __builder2.AddComponentParameter(74, "Component", "StartDate");
                __builder2.AddComponentParameter(75, "Text", "Start date is required");
                __builder2.AddComponentParameter(76, "Popup", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(77, "\n            ");
                __builder2.OpenElement(78, "div");
                __builder2.AddAttribute(79, "class", "row py-2");
                __builder2.OpenElement(80, "div");
                __builder2.AddAttribute(81, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<RadzenLabel>(82);
                __builder2.AddComponentParameter(83, "class", "dialogTextSize");
                __builder2.AddComponentParameter(84, "Text", "NTD");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(85, "\n                ");
                __builder2.OpenElement(86, "div");
                __builder2.AddAttribute(87, "class", "col-8");
                // Nullable picker bound to Item.NTDDateUI, so the NTD date may be left empty; it
                // has no validator. DateFormat "d" shows the current culture's short date, and
                // ShowTime false hides the time part.
                __builder2.OpenComponent<RadzenDatePicker<DateTime?>>(88);
                __builder2.AddComponentParameter(89, "class", "w-100");
                __builder2.AddComponentParameter(90, "DateFormat", "d");
                __builder2.AddComponentParameter(91, "ShowTime", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
                __builder2.AddComponentParameter(92, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(isViewing));
                __builder2.AddComponentParameter(93, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.NTDDateUI));
                __builder2.AddComponentParameter(94, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DateTime?>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.NTDDateUI = __value, Item.NTDDateUI))));
                __builder2.AddComponentParameter(95, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<DateTime?>>>(() => Item.NTDDateUI));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(96, "\n            ");
                __builder2.OpenElement(97, "div");
                __builder2.AddAttribute(98, "class", "row py-2");
                __builder2.OpenElement(99, "div");
                __builder2.AddAttribute(100, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<RadzenLabel>(101);
                __builder2.AddComponentParameter(102, "class", "dialogTextSize");
                __builder2.AddComponentParameter(103, "Text", "Remarks");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(104, "\n                ");
                __builder2.OpenElement(105, "div");
                __builder2.AddAttribute(106, "class", "col-8");
                // Remarks are optional and stored in Item.Remark. Line breaks typed here are kept
                // on screen by the pre-wrap cell template in LifeBoatsDataGrid.
                __builder2.OpenComponent<RadzenTextArea>(107);
                __builder2.AddComponentParameter(108, "Name", "Remark");
                __builder2.AddComponentParameter(109, "class", "w-100");
                __builder2.AddComponentParameter(110, "Placeholder", "Enter remark...");
                __builder2.AddComponentParameter(111, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(isViewing));
                __builder2.AddComponentParameter(112, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.Remark));
                __builder2.AddComponentParameter(113, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.Remark = __value, Item.Remark))));
                __builder2.AddComponentParameter(114, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<string>>>(() => Item.Remark));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(115, "\n            ");
                __builder2.OpenElement(116, "div");
                __builder2.AddAttribute(117, "class", "row py-2");
                __builder2.OpenElement(118, "div");
                __builder2.AddAttribute(119, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<RadzenLabel>(120);
                __builder2.AddComponentParameter(121, "class", "dialogTextSize");
                __builder2.AddComponentParameter(122, "Text", "Date");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(123, "\n                ");
                __builder2.OpenElement(124, "div");
                __builder2.AddAttribute(125, "class", "col-8");
                // Non-nullable picker bound to Item.DateUI, so it always holds some date value.
                __builder2.OpenComponent<RadzenDatePicker<DateTime>>(126);
                __builder2.AddComponentParameter(127, "class", "w-100");
                __builder2.AddComponentParameter(128, "DateFormat", "d");
                __builder2.AddComponentParameter(129, "ShowTime", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
                // The record date can be changed only while Id is not above zero. For example,
                // with Id 0 in edit mode the picker is enabled; with Id 5 it is disabled even in
                // edit mode; and in view mode it is disabled for any Id.
                __builder2.AddComponentParameter(130, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.Id > 0 || isViewing));
                __builder2.AddComponentParameter(131, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Item.DateUI));
                __builder2.AddComponentParameter(132, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DateTime>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.DateUI = __value, Item.DateUI))));
                __builder2.AddComponentParameter(133, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<DateTime>>>(() => Item.DateUI));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
            // Closes DailyDialog; its parameters and the ChildContent fragment must all be added
            // before this call.
            __builder.CloseComponent();
        }
    }
}
