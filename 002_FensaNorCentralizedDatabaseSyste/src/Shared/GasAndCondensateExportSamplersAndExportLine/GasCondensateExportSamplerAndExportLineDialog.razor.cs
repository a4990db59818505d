/*
 * Builds, in code rather than Razor markup, the form body shown inside a generic DailyDialog for
 * one daily gas and condensate sampler and export line record. BuildRenderTree passes the record,
 * custom columns, menu action and view flag to DailyDialog, and supplies a ChildContent fragment
 * that lays out one labelled row per field through AddRow. The DatePicker, Numeric and
 * RequiredTextArea helpers each return a fragment that binds a Radzen input both ways to a
 * property of Item. Every input is disabled while the menu action is View.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GasCondensateExportSamplerAndExportLines;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.GasAndCondensateExportSamplersAndExportLine
{
    public class GasCondensateExportSamplerAndExportLineDialog : ComponentBase, IDailyDialog<DailyGasCondensateExportSamplerAndExportLine>
    {
        /// <summary>
        /// Must be non-null before the first render, because every row reads and writes its
        /// properties directly.
        /// </summary>
        [Parameter]
        public DailyGasCondensateExportSamplerAndExportLine Item { get; set; } = default!;

        [Parameter]
        public int MenuAction { get; set; }

        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; } = default!;

        /// <summary>
        /// True only when MenuAction equals the View member of Commons.MenuAction. It disables each
        /// input and is also passed to DailyDialog as IsViewing.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers 0 to 5 are fixed literals in increasing order so that Blazor's
            // diffing can match frames between renders; keep them constant when adding parameters.
            builder.OpenComponent<DailyDialog<DailyGasCondensateExportSamplerAndExportLine>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            // This fragment runs when DailyDialog renders its ChildContent, so Item values are
            // read at that moment. Rows use sequences 6 to 18, one region each, in display order.
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
            {
                AddRow(content, 6, "Last Pigging Date",
                    DatePicker(Item.LastPiggingDateUI, value => Item.LastPiggingDateUI = value, () => Item.LastPiggingDateUI, isViewing));
                AddRow(content, 7, "Next Pigging Date",
                    DatePicker(Item.NextPiggingDateUI, value => Item.NextPiggingDateUI = value, () => Item.NextPiggingDateUI, isViewing));
                AddRow(content, 8, "Trunk Line Pressure",
                    Numeric("TrunkLinePressure", "Enter trunk line pressure ...", Item.TrunkLinePressure, value => Item.TrunkLinePressure = value, () => Item.TrunkLinePressure));
                AddRow(content, 9, "PV-2901 SP",
                    Numeric("PV2901SP", "Enter PV-2901 SP ...", Item.PV2901SP, value => Item.PV2901SP = value, () => Item.PV2901SP));
                AddRow(content, 10, "Gas Sampler Id",
                    RequiredTextArea("GasSamplerId", "Enter gas sampler id...", "Gas sampler id is required", Item.GasSamplerId, value => Item.GasSamplerId = value, () => Item.GasSamplerId));
                AddRow(content, 11, "Last Change Out",
                    DatePicker(Item.LastChangeOutDateUI, value => Item.LastChangeOutDateUI = value, () => Item.LastChangeOutDateUI, isViewing));
                AddRow(content, 12, "Gas Sampler Content (ml)",
                    Numeric("GasSamplerContent", "Enter gas sampler content ...", Item.GasSamplerContent, value => Item.GasSamplerContent = value, () => Item.GasSamplerContent));
                AddRow(content, 13, "Next Change Out",
                    DatePicker(Item.NextChangeOutDateUI, value => Item.NextChangeOutDateUI = value, () => Item.NextChangeOutDateUI, isViewing));
                AddRow(content, 14, "Condy Sampler Id",
                    RequiredTextArea("CondySamplerId", "Enter condy sampler id...", "Condy sampler id is required", Item.CondySamplerId, value => Item.CondySamplerId = value, () => Item.CondySamplerId));
                AddRow(content, 15, "Last Sampling",
                    DatePicker(Item.LastSamplingDateUI, value => Item.LastSamplingDateUI = value, () => Item.LastSamplingDateUI, isViewing));
                AddRow(content, 16, "Condy Sampler Content (ml)",
                    Numeric("CondySamplerContent", "Enter condy sampler content ...", Item.CondySamplerContent, value => Item.CondySamplerContent = value, () => Item.CondySamplerContent));
                AddRow(content, 17, "Next Sampling",
                    DatePicker(Item.NextSamplingDateUI, value => Item.NextSamplingDateUI = value, () => Item.NextSamplingDateUI, isViewing));
                // The date is editable only for a new record outside view mode. With Id 0 and
                // MenuAction not View, disabled is false; with Id 7 it is true even in edit mode,
                // so an existing record's date cannot be changed here.
                AddRow(content, 18, "Date",
                    DatePicker(Item.DateUI, value => Item.DateUI = value, () => Item.DateUI, Item.Id > 0 || isViewing));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps each row in a region so that its inner sequence numbers 0 to 9 get their own
        /// numbering scope and cannot clash with the caller's row sequences 6 to 18 or with other
        /// rows.
        /// </summary>
        private static void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
        {
            builder.OpenRegion(sequence);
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
            // The input fragment renders inside the col-8 cell, and its own sequence numbers start
            // again at 0.
            builder.AddContent(9, input);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns a fragment instead of rendering at once, so AddRow can place it in the input
        /// cell. The caller chooses disabled, which lets the Date row add its own rule on top of
        /// isViewing.
        /// </summary>
        private RenderFragment DatePicker<TValue>(TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression, bool disabled) => builder =>
        {
            builder.OpenComponent<RadzenDatePicker<TValue>>(0);
            builder.AddComponentParameter(1, "class", "w-100");
            builder.AddComponentParameter(2, "DateFormat", "d");
            builder.AddComponentParameter(3, "ShowTime", false);
            builder.AddComponentParameter(4, "Disabled", disabled);
            builder.AddComponentParameter(5, "Value", (object?)value);
            // Creating the callback with this as receiver makes the dialog re-render after
            // setValue writes into Item, so the rebuilt fragment reads the new value.
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            // ValueExpression identifies the bound Item property, which Blazor forms use to find
            // the field for validation.
            builder.AddComponentParameter(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };

        private RenderFragment Numeric(string name, string placeholder, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression) => builder =>
        {
            builder.OpenComponent<RadzenNumeric<decimal?>>(0);
            // Name and id both take name, so two numeric rows given the same name would also share
            // an HTML id.
            builder.AddComponentParameter(1, "Name", name);
            builder.AddComponentParameter(2, "class", "w-100");
            builder.AddComponentParameter(3, "Disabled", isViewing);
            builder.AddComponentParameter(4, "Placeholder", placeholder);
            builder.AddComponentParameter(5, "id", name);
            builder.AddComponentParameter(6, "Value", value);
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.AddComponentParameter(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };

        private RenderFragment RequiredTextArea(string name, string placeholder, string requiredText, string value, Action<string> setValue, Expression<Func<string>> valueExpression) => builder =>
        {
            builder.OpenComponent<RadzenTextArea>(0);
            builder.AddComponentParameter(1, "Name", name);
            builder.AddComponentParameter(2, "class", "w-100");
            builder.AddComponentParameter(3, "Placeholder", placeholder);
            builder.AddComponentParameter(4, "Disabled", isViewing);
            builder.AddComponentParameter(5, "Value", value);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.AddComponentParameter(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.OpenComponent<RadzenRequiredValidator>(8);
            // Component must equal the Name given to the text area above, because the validator
            // finds its input by this string. Popup false shows the message inline.
            builder.AddComponentParameter(9, "Component", name);
            builder.AddComponentParameter(10, "Text", requiredText);
            builder.AddComponentParameter(11, "Popup", false);
            builder.CloseComponent();
        };
    }
}
