/*
 * Renders the add, edit and view dialog for a daily HIP production record, building the render
 * tree in C# rather than markup. It wraps the generic DailyDialog component, hands it the record,
 * custom columns, menu action and a view flag, and supplies a child fragment that lays out one row
 * per field. The rows are numeric inputs for measured values, text areas for their remarks, and a
 * final date picker. Every input is two-way bound to a property of Item through a setter lambda
 * and a property expression, so edits are written straight onto the record object the caller
 * passed in.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction
{
    public class ProductionHIPDialog : ComponentBase, IDailyDialog<DailyHIPProduction>
    {
        [Parameter] public DailyHIPProduction Item { get; set; }
        [Parameter] public int MenuAction { get; set; }
        [Parameter] public IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; }
        /// <summary>
        /// True only when MenuAction equals the View entry of the MenuAction enum; every input row
        /// reads this flag to disable itself.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer component uses its own sequence numbers 0 to 5; the child fragment below
            // starts a separate numbering on the builder it receives.
            builder.OpenComponent<DailyDialog<DailyHIPProduction>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            // The fragment's parameter is a different builder from the outer one, so every row
            // helper is given content, never builder.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // Each call passes the current value for display, a setter that writes the edited
                // value back to Item, and an expression naming the same property so form
                // validation can tie messages to that field; the three must all refer to the same
                // property.
                AddNumericRow(content, 0, "HIP Cumulative Gas Export (MMscf)", "HIPCumulativeGasExport", "Enter HIP cumulative gas export (MMscf) ...",
                    Item.HIPCumulativeGasExport, value => Item.HIPCumulativeGasExport = value, () => Item.HIPCumulativeGasExport);
                AddNumericRow(content, 1, "HIP Gas Export GODC Plan", "HIPGasExportGODCPlan", "Enter HIP gas export GODC plan ...",
                    Item.HIPGasExportGODCPlan, value => Item.HIPGasExportGODCPlan = value, () => Item.HIPGasExportGODCPlan);
                AddRemarkRow(content, 2, "HIP Cumulative Gas Export Remark", "HIPCumulativeGasExportRemark",
                    Item.HIPCumulativeGasExportRemark, value => Item.HIPCumulativeGasExportRemark = value, () => Item.HIPCumulativeGasExportRemark);
                AddNumericRow(content, 3, "HIP Cumulative Condensate Export (bbl)", "HIPCumulativeCondensateExport", "Enter HIP cumulative condensate export (bbl) ...",
                    Item.HIPCumulativeCondensateExport, value => Item.HIPCumulativeCondensateExport = value, () => Item.HIPCumulativeCondensateExport);
                AddRemarkRow(content, 4, "HIP Cumulative Condensate Export Remark", "HIPCumulativeCondensateExportRemark",
                    Item.HIPCumulativeCondensateExportRemark, value => Item.HIPCumulativeCondensateExportRemark = value, () => Item.HIPCumulativeCondensateExportRemark);
                AddNumericRow(content, 5, "HIP Cumulative Water Production (bbl)", "HIPCumulativeWaterProduction", "Enter HIP cumulative water production (bbl) ...",
                    Item.HIPCumulativeWaterProduction, value => Item.HIPCumulativeWaterProduction = value, () => Item.HIPCumulativeWaterProduction);
                AddRemarkRow(content, 6, "HIP Cumulative Water Production Remark", "HIPCumulativeWaterProductionRemark",
                    Item.HIPCumulativeWaterProductionRemark, value => Item.HIPCumulativeWaterProductionRemark = value, () => Item.HIPCumulativeWaterProductionRemark);
                AddNumericRow(content, 7, "Fuel Gas (MMscf)", "FuelGas", "Enter fuel gas (MMscf) ...",
                    Item.FuelGas, value => Item.FuelGas = value, () => Item.FuelGas);
                AddRemarkRow(content, 8, "Fuel Gas Remark", "FuelGasRemark",
                    Item.FuelGasRemark, value => Item.FuelGasRemark = value, () => Item.FuelGasRemark);
                AddNumericRow(content, 9, "HP Vent (MMscf)", "HPVent", "Enter HP vent (MMscf) ...",
                    Item.HPVent, value => Item.HPVent = value, () => Item.HPVent);
                AddRemarkRow(content, 10, "HP Vent Remark", "HPVentRemark",
                    Item.HPVentRemark, value => Item.HPVentRemark = value, () => Item.HPVentRemark);
                AddNumericRow(content, 11, "LP Vent (MMscf)", "LPVent", "Enter LP vent (MMscf) ...",
                    Item.LPVent, value => Item.LPVent = value, () => Item.LPVent);
                AddRemarkRow(content, 12, "LP Vent Remark", "LPVentRemark",
                    Item.LPVentRemark, value => Item.LPVentRemark = value, () => Item.LPVentRemark);
                AddNumericRow(content, 13, "Water Content in Gas (lb/MMscf)", "WaterContentInGas", "Enter water content in gas (lb/MMscf) ...",
                    Item.WaterContentInGas, value => Item.WaterContentInGas = value, () => Item.WaterContentInGas);
                AddRemarkRow(content, 14, "Water Content in Gas Remark", "WaterContentInGasRemark",
                    Item.WaterContentInGasRemark, value => Item.WaterContentInGasRemark = value, () => Item.WaterContentInGasRemark);
                AddNumericRow(content, 15, "Condensate Water Cut Meter (%)", "CondensateWaterCutMeterPercentage", "Enter condensate water cut meter (%) ...",
                    Item.CondensateWaterCutMeterPercentage, value => Item.CondensateWaterCutMeterPercentage = value, () => Item.CondensateWaterCutMeterPercentage);
                AddNumericRow(content, 16, "Condensate Water Cut Meter (PPM)", "CondensateWaterCutMeterPPM", "Enter condensate water cut meter (PPM) ...",
                    Item.CondensateWaterCutMeterPPM, value => Item.CondensateWaterCutMeterPPM = value, () => Item.CondensateWaterCutMeterPPM);
                AddRemarkRow(content, 17, "Condensate Water Cut Meter Remark", "CondensateWaterCutMeterRemark",
                    Item.CondensateWaterCutMeterRemark, value => Item.CondensateWaterCutMeterRemark = value, () => Item.CondensateWaterCutMeterRemark);
                AddNumericRow(content, 18, "Oil In Water Reading (PPM)", "OilInWaterReading", "Enter oil in water reading (PPM) ...",
                    Item.OilInWaterReading, value => Item.OilInWaterReading = value, () => Item.OilInWaterReading);
                AddRemarkRow(content, 19, "Oil In Water Reading Remark", "OilInWaterReadingRemark",
                    Item.OilInWaterReadingRemark, value => Item.OilInWaterReadingRemark = value, () => Item.OilInWaterReadingRemark);
                // The date row uses sequence 20, the last one, so it always renders below all the
                // measurement rows.
                AddDateRow(content, 20);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Leaves two elements open, the row div and its col-8 value column, so the caller can add
        /// its input inside them; every call must be followed by CloseRow. It uses sequence numbers
        /// 0 to 8, and callers start at 20 so the numbers do not overlap within a region.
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
        /// Closes the col-8 value div first and then the outer row div, unwinding the two elements
        /// OpenRow left open.
        /// </summary>
        private static void CloseRow(RenderTreeBuilder builder)
        {
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Shared by every numeric field; only the label, name, placeholder and binding change from
        /// row to row.
        /// </summary>
        private void AddNumericRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder,
            decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
        {
            // The region gives this row its own sequence scope, so the numbers 0 to 28 can repeat
            // in every row without confusing the renderer's diff between rows.
            builder.OpenRegion(sequence);
            OpenRow(builder, label);
            // The nullable type lets a cleared field write null to the property instead of forcing
            // a zero.
            builder.OpenComponent<RadzenNumeric<decimal?>>(20);
            builder.AddComponentParameter(21, "Name", name);
            builder.AddComponentParameter(22, "class", "w-100");
            builder.AddComponentParameter(23, "Disabled", isViewing);
            builder.AddComponentParameter(24, "Placeholder", placeholder);
            // The same string is used for Name and id, so each input's id matches its property
            // name, for example HPVent.
            builder.AddComponentParameter(25, "id", name);
            builder.AddComponentParameter(26, "Value", value);
            // Passing this as the receiver makes the callback re-render this dialog after the
            // setter runs, so the new value shows up on the next render.
            builder.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.AddComponentParameter(28, "ValueExpression", valueExpression);
            builder.CloseComponent();
            CloseRow(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// Works like AddNumericRow but binds a string through a text area, and every remark shares
        /// one fixed placeholder.
        /// </summary>
        private void AddRemarkRow(RenderTreeBuilder builder, int sequence, string label, string name,
            string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            OpenRow(builder, label);
            builder.OpenComponent<RadzenTextArea>(20);
            builder.AddComponentParameter(21, "Name", name);
            builder.AddComponentParameter(22, "class", "w-100");
            builder.AddComponentParameter(23, "Placeholder", "Enter remark...");
            builder.AddComponentParameter(24, "Disabled", isViewing);
            builder.AddComponentParameter(25, "Value", value);
            builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.AddComponentParameter(27, "ValueExpression", valueExpression);
            builder.CloseComponent();
            CloseRow(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// Always binds Item.DateUI instead of taking a setter and expression, because only one
        /// date field exists.
        /// </summary>
        private void AddDateRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            OpenRow(builder, "Date");
            builder.OpenComponent<RadzenDatePicker<DateTime>>(20);
            builder.AddComponentParameter(21, "class", "w-100");
            // The format d asks for a short date only, which matches ShowTime being false.
            builder.AddComponentParameter(22, "DateFormat", "d");
            builder.AddComponentParameter(23, "ShowTime", false);
            // The date locks once the record has an Id: a new record with Id 0 in edit mode can
            // pick a date, while a saved record with Id 12 cannot change it even when editing.
            builder.AddComponentParameter(24, "Disabled", Item.Id > 0L || isViewing);
            builder.AddComponentParameter(25, "Value", (object)Item.DateUI);
            // The explicit DateTime type argument lets the factory build a typed callback from the
            // lambda.
            builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            // The cast is needed because a lambda has no type of its own and could not otherwise
            // be passed where the parameter expects an object.
            builder.AddComponentParameter(27, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            builder.CloseComponent();
            CloseRow(builder);
            builder.CloseRegion();
        }
    }
}
