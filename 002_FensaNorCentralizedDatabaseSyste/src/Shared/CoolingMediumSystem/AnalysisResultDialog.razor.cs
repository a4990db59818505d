/*
 * Renders the edit or view form for a daily cooling-medium analysis record by wrapping the shared
 * DailyDialog and supplying the field rows as its child content. BuildRenderTree forwards the
 * parameters and passes BuildFields, which emits numeric inputs for readings, required text inputs
 * for their ranges, then a date picker. Each row is laid out through OpenRow and CloseRow as a
 * label column and an input column. Edits write straight back into Item through the setter
 * lambdas, and view mode disables every input.
 */
using System;
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CoolingMediumSystem
{
    /// <summary>
    /// Item must be set before rendering, because BuildFields reads and writes its properties
    /// directly.
    /// </summary>
    public class AnalysisResultDialog : ComponentBase, IDailyDialog<DailyAnalysisResult>
    {
        [Parameter]
        public DailyAnalysisResult Item { get; set; }
        [Parameter]
        public int MenuAction { get; set; }
        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; }
        /// <summary>
        /// True only when MenuAction equals the View value of the MenuAction enum, compared as an
        /// int.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DailyDialog<DailyAnalysisResult>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            // The method group becomes a RenderFragment, so DailyDialog decides where the field
            // rows are drawn and calls BuildFields against its own builder.
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFields);
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder builder)
        {
            // The regions 0 to 8 give each helper call its own sequence scope, so every helper can
            // reuse the fixed numbers 10 to 21 inside without clashing with another row.
            AddNumericRow(builder, 0, "Ph Reading", "PhReading", "Enter ph reading...",
                Item.PhReading, value => Item.PhReading = value, () => Item.PhReading);
            AddRangeRow(builder, 1, "Ph Reading Range", "PhReadingRange", "Enter ph reading range...", "Ph reading range is required",
                Item.PhReadingRange, value => Item.PhReadingRange = value, () => Item.PhReadingRange);
            AddNumericRow(builder, 2, "Iron", "Iron", "Enter iron...",
                Item.Iron, value => Item.Iron = value, () => Item.Iron);
            AddRangeRow(builder, 3, "Iron Range", "IronRange", "Enter iron range...", "Iron range is required",
                Item.IronRange, value => Item.IronRange = value, () => Item.IronRange);
            AddNumericRow(builder, 4, "Salinity", "Salinity", "Enter salinity...",
                Item.Salinity, value => Item.Salinity = value, () => Item.Salinity);
            AddNumericRow(builder, 5, "Nitrite", "Nitrite", "Enter nitrite...",
                Item.Nitrite, value => Item.Nitrite = value, () => Item.Nitrite);
            AddRangeRow(builder, 6, "Nitrite Range", "NitriteRange", "Enter nitrite range...", "Nitrite range is required",
                Item.NitriteRange, value => Item.NitriteRange = value, () => Item.NitriteRange);
            AddNumericRow(builder, 7, "CMFilterS6970", "CMFilterS6970", "Enter CM filter S-6970...",
                Item.CMFilterS6970, value => Item.CMFilterS6970 = value, () => Item.CMFilterS6970);
            AddRangeRow(builder, 8, "CMFilterS6970 Range", "CMFilterS6970Range", "Enter CM filter S-6970 range...", "CM filter S-6970 range is required",
                Item.CMFilterS6970Range, value => Item.CMFilterS6970Range = value, () => Item.CMFilterS6970Range);

            // Region 9 follows the eight helper rows so the date row's inner sequence numbers are
            // scoped apart from theirs.
            builder.OpenRegion(9);
            OpenRow(builder, "Date");
            builder.OpenComponent<RadzenDatePicker<DateTime>>(10);
            builder.AddComponentParameter(11, "class", "w-100");
            builder.AddComponentParameter(12, "DateFormat", "d");
            builder.AddComponentParameter(13, "ShowTime", false);
            // The date can only be chosen for a record with no positive Id, meaning one that is
            // not yet stored, and never in view mode. For example, Id 0 in edit mode leaves it
            // enabled, while Id 5 locks it.
            builder.AddComponentParameter(14, "Disabled", Item.Id > 0L || isViewing);
            builder.AddComponentParameter(15, "Value", (object)Item.DateUI);
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            // The expression lets form validation identify DateUI as the bound field.
            builder.AddComponentParameter(17, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            builder.CloseComponent();
            CloseRow(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// Numeric readings are nullable and get no required validator, so a reading may be left
        /// empty.
        /// </summary>
        private void AddNumericRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder,
            decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
        {
            builder.OpenRegion(sequence);
            OpenRow(builder, label);
            builder.OpenComponent<RadzenNumeric<decimal?>>(10);
            builder.AddComponentParameter(11, "Name", name);
            builder.AddComponentParameter(12, "class", "w-100");
            builder.AddComponentParameter(13, "Disabled", isViewing);
            builder.AddComponentParameter(14, "Placeholder", placeholder);
            builder.AddComponentParameter(15, "Value", value);
            // The setter runs through an EventCallback created with this component as receiver, so
            // the component re-renders after each change.
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
            builder.AddComponentParameter(17, "ValueExpression", valueExpression);
            builder.CloseComponent();
            CloseRow(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// Unlike numeric rows, range rows add a required validator beneath the text box.
        /// </summary>
        private void AddRangeRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder, string requiredText,
            string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            OpenRow(builder, label);
            builder.OpenComponent<RadzenTextBox>(10);
            builder.AddComponentParameter(11, "Name", name);
            builder.AddComponentParameter(12, "class", "w-100");
            builder.AddComponentParameter(13, "Placeholder", placeholder);
            builder.AddComponentParameter(14, "Disabled", isViewing);
            builder.AddComponentParameter(15, "Value", value);
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddComponentParameter(17, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.OpenComponent<RadzenRequiredValidator>(18);
            // The validator finds its input by this name, so it must match the Name given to the
            // text box above, and it should be unique within the form.
            builder.AddComponentParameter(19, "Component", name);
            builder.AddComponentParameter(20, "Text", requiredText);
            // With Popup false, the required message shows inline under the field rather than as a
            // popup.
            builder.AddComponentParameter(21, "Popup", false);
            builder.CloseComponent();
            CloseRow(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// Leaves two elements open, the outer row div and the col-8 input column, so callers must
        /// add exactly the input content and then call CloseRow. The label column is fully closed
        /// here.
        /// </summary>
        private static void OpenRow(RenderTreeBuilder builder, string label)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(4);
            builder.AddComponentParameter(5, "class", "dialogTextSize");
            builder.AddComponentParameter(6, "Text", label);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-8");
        }

        /// <summary>
        /// Closes the col-8 column first, then the outer row, matching the order OpenRow opened
        /// them.
        /// </summary>
        private static void CloseRow(RenderTreeBuilder builder)
        {
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
