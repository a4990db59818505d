/*
 * Renders a daily summary dialog as a hand-built Blazor render tree: it opens a generic
 * DailyDialog for DailyHIPAndLWPSummary, forwards the Item, CustomColumns and MenuAction
 * parameters plus a derived IsViewing flag, and supplies its own ChildContent. That content adds a
 * required remark text area and a date picker. Each input writes straight back into the shared
 * Item through its ValueChanged callback. Both inputs are disabled in view mode, and the date is
 * also locked once Item.Id is positive.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.OIMSummary
{
    public class HIPAndLWPSummaryDialog : ComponentBase, IDailyDialog<DailyHIPAndLWPSummary>
    {
        /// <summary>
        /// Markup for an empty two-column row, emitted four times as vertical spacing around the
        /// remark and date rows.
        /// </summary>
        private const string EmptyRowMarkup = "<div class=\"row py-2\"><div class=\"col-4 align-items-center d-flex\"></div>\n            <div class=\"col-8\"></div></div>\n        ";

        [Parameter]
        public DailyHIPAndLWPSummary Item { get; set; }

        [Parameter]
        public int MenuAction { get; set; }

        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// True only when MenuAction equals the View member of the MenuAction enum; any other value
        /// leaves the inputs editable.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals that Blazor's diffing relies on, so inserted
            // frames need new literals rather than computed values.
            builder.OpenComponent<DailyDialog<DailyHIPAndLWPSummary>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            // Passes BuildDialogContent as the ChildContent render fragment, so the fields below
            // are built only when that fragment is rendered.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(6, EmptyRowMarkup);
            builder.AddMarkupContent(7, EmptyRowMarkup);

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row py-2");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(12);
            builder.AddComponentParameter(13, "class", "dialogTextSize");
            builder.AddComponentParameter(14, "Text", "Remarks");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n            ");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-8");
            builder.OpenComponent<RadzenTextArea>(18);
            builder.AddComponentParameter(19, "Name", "Remark");
            builder.AddComponentParameter(20, "class", "w-100");
            builder.AddComponentParameter(21, "Placeholder", "Enter remark...");
            // The literal is cast so the boxed value carries the long? type rather than int.
            builder.AddComponentParameter(22, "MaxLength", (long?)10000L);
            builder.AddComponentParameter(23, "Disabled", isViewing);
            builder.AddComponentParameter(24, "Rows", 10);
            builder.AddComponentParameter(25, "Cols", 100);
            // Value, ValueChanged and ValueExpression together form the two-way binding that
            // @bind-Value would generate. The expression identifies Item.Remark as the bound
            // field.
            builder.AddComponentParameter(26, "Value", Item.Remark);
            builder.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
            builder.AddComponentParameter(28, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            builder.CloseComponent();
            builder.AddMarkupContent(29, "\n                ");
            builder.OpenComponent<RadzenRequiredValidator>(30);
            // Refers to the text area by the Name "Remark" set above, so the two strings must stay
            // equal for the validator to find its input.
            builder.AddComponentParameter(31, "Component", "Remark");
            builder.AddComponentParameter(32, "Text", "Remark is required");
            // With Popup false the "Remark is required" message shows inline under the text area.
            builder.AddComponentParameter(33, "Popup", false);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(34, "\n        ");

            builder.AddMarkupContent(35, EmptyRowMarkup);
            builder.AddMarkupContent(36, EmptyRowMarkup);

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "row py-2");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-4 align-items-center d-flex h-50");
            builder.OpenComponent<RadzenLabel>(41);
            builder.AddComponentParameter(42, "class", "dialogTextSize");
            builder.AddComponentParameter(43, "Text", "Date");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(44, "\n            ");
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "col-8");
            builder.OpenComponent<RadzenDatePicker<DateTime>>(47);
            builder.AddComponentParameter(48, "class", "w-100");
            builder.AddComponentParameter(49, "DateFormat", "d");
            builder.AddComponentParameter(50, "ShowTime", false);
            // Example: a new item with Id 0 in a non-view action gets an editable date, while Id
            // 12 keeps it disabled whatever MenuAction is.
            builder.AddComponentParameter(51, "Disabled", Item.Id > 0L || isViewing);
            builder.AddComponentParameter(52, "Value", (object)Item.DateUI);
            // The picked date is written to Item.DateUI. Because the picker uses DateTime, not
            // DateTime?, it always yields a value.
            builder.AddComponentParameter(53, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            builder.AddComponentParameter(54, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
