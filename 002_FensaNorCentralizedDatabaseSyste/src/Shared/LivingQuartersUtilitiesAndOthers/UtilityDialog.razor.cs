/*
 * Renders the add, edit or view dialog for a daily utility record by wrapping a
 * DailyDialog<DailyUtility> and filling its ChildContent with four labelled form rows: utility
 * name, status, remark and date. Every input writes straight back into Item through its
 * ValueChanged callback, so edits land on the passed-in object. MenuAction decides whether the
 * inputs are read-only. BuildContent relies on OpenRow leaving its row div open and on
 * AddRequiredValidator finding each input by its Name.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.LivingQuartersUtilitiesAndOthers
{
    public class UtilityDialog : ComponentBase, IDailyDialog<DailyUtility>
    {
        /// <summary>
        /// Edited in place by the input callbacks. It must be non-null before rendering, because
        /// BuildContent reads its properties directly.
        /// </summary>
        [Parameter] public DailyUtility Item { get; set; }
        [Parameter] public int MenuAction { get; set; }
        [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// True only when MenuAction equals Commons.MenuAction.View. Every input is then disabled,
        /// and the same flag is passed to DailyDialog as IsViewing.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DailyDialog<DailyUtility>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            // The cast to RenderFragment passes BuildContent as the dialog body. It runs whenever
            // DailyDialog renders its ChildContent.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            // OpenRow takes sequence numbers 6 to 12, so the field's own numbers start at 14.
            // Sequences must stay constant and increasing for Blazor's diffing to match frames
            // between renders.
            OpenRow(builder, 6, "Utility Name");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-8");
            builder.OpenComponent<RadzenAutoComplete>(16);
            builder.AddComponentParameter(17, "Name", "UtilityName");
            builder.AddComponentParameter(18, "class", "w-100");
            builder.AddComponentParameter(19, "Disabled", isViewing);
            builder.AddComponentParameter(20, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(21, "Placeholder", "Enter utility name...");
            builder.AddComponentParameter(22, "TextProperty", "Name");
            builder.AddComponentParameter(23, "Value", Item.UtilityName);
            builder.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.UtilityName = value));
            // ValueExpression tells the edit context which model property this input stands for.
            // Validation uses this to track the field.
            builder.AddComponentParameter(25, "ValueExpression", (Expression<Func<string>>)(() => Item.UtilityName));
            builder.CloseComponent();
            // The "UtilityName" string must equal the Name given to the autocomplete above, or the
            // validator will not attach to it. Numbers 27 to 30 fit below the next row's 32.
            AddRequiredValidator(builder, 27, "UtilityName", "Utility name is required");
            // The first CloseElement ends the col-8 div. The second ends the row div that OpenRow
            // left open.
            builder.CloseElement();
            builder.CloseElement();

            OpenRow(builder, 32, "Status");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-8");
            builder.OpenComponent<RadzenDropDown<string>>(42);
            builder.AddComponentParameter(43, "Name", "Status");
            builder.AddComponentParameter(44, "Placeholder", "Status");
            builder.AddComponentParameter(45, "Disabled", isViewing);
            // The dropdown's choices come from StatusFilter.Statuses, and the chosen string is
            // stored in Item.Status.
            builder.AddComponentParameter(46, "Data", StatusFilter.Statuses);
            builder.AddComponentParameter(47, "Value", Item.Status);
            builder.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Status = value));
            builder.AddComponentParameter(49, "ValueExpression", (Expression<Func<string>>)(() => Item.Status));
            builder.CloseComponent();
            AddRequiredValidator(builder, 51, "Status", "Status is required");
            builder.CloseElement();
            builder.CloseElement();

            OpenRow(builder, 56, "Remarks");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "col-8");
            builder.OpenComponent<RadzenTextArea>(66);
            builder.AddComponentParameter(67, "Name", "Remark");
            builder.AddComponentParameter(68, "class", "w-100");
            builder.AddComponentParameter(69, "Placeholder", "Enter remark...");
            builder.AddComponentParameter(70, "Disabled", isViewing);
            builder.AddComponentParameter(71, "Value", Item.Remark);
            builder.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
            builder.AddComponentParameter(73, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            builder.CloseComponent();
            // Remark is required like the other text fields.
            AddRequiredValidator(builder, 75, "Remark", "Remark is required");
            builder.CloseElement();
            builder.CloseElement();

            OpenRow(builder, 80, "Date");
            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "col-8");
            builder.OpenComponent<RadzenDatePicker<DateTime>>(90);
            builder.AddComponentParameter(91, "class", "w-100");
            builder.AddComponentParameter(92, "DateFormat", "d");
            builder.AddComponentParameter(93, "ShowTime", false);
            // The date can only be changed for a record whose Id is 0 or less, meaning not yet
            // saved. For example, an Item with Id 5 shows its date locked even in edit mode.
            builder.AddComponentParameter(94, "Disabled", Item.Id > 0L || isViewing);
            // Item.DateUI is boxed to object before it is passed as the Value parameter.
            builder.AddComponentParameter(95, "Value", (object)Item.DateUI);
            builder.AddComponentParameter(96, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            builder.AddComponentParameter(97, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            // This is the only row without a required validator, because a DateTime always holds a
            // value.
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence numbers sequence through sequence+6. It opens the row div and a col-4
        /// label column, closes only the label column, and leaves the row open for the caller to
        /// close.
        /// </summary>
        private static void OpenRow(RenderTreeBuilder builder, int sequence, string label)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "row py-2");
            builder.OpenElement(sequence + 2, "div");
            builder.AddAttribute(sequence + 3, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(sequence + 4);
            builder.AddComponentParameter(sequence + 5, "class", "dialogTextSize");
            builder.AddComponentParameter(sequence + 6, "Text", label);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Takes sequence numbers sequence through sequence+3. Its component argument is matched
        /// against an input's Name. Popup is false, so the message is drawn in line under the
        /// field.
        /// </summary>
        private static void AddRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
        {
            builder.OpenComponent<RadzenRequiredValidator>(sequence);
            builder.AddComponentParameter(sequence + 1, "Component", component);
            builder.AddComponentParameter(sequence + 2, "Text", text);
            builder.AddComponentParameter(sequence + 3, "Popup", false);
            builder.CloseComponent();
        }
    }
}
