/*
 * Renders the add, edit and view form for a daily FPSO Helang production record by building the
 * render tree in code rather than in markup. BuildRenderTree wraps the form in a generic
 * DailyDialog component, passing it the record, custom columns, menu action and a viewing flag,
 * and hands BuildFields in as its child content. BuildFields emits one labelled row per field
 * through numeric, text-area and date helpers. Each helper binds its input straight onto a
 * property of Item, so edits change the passed-in record in place. Every input is disabled when
 * MenuAction is the View action, and the date is also locked once the record has a positive Id.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction;

public class FPSOHelangProductionDialog : ComponentBase, IDailyDialog<DailyFPSOHelangProduction>
{
    /// <summary>
    /// Shared placeholder for every remark text area; the receiving-tank text area is the only one
    /// that supplies its own.
    /// </summary>
    private const string RemarkPlaceholder = "Enter remark...";

    /// <summary>
    /// Must be set before the first render, because BuildFields and AddDateRow read its properties
    /// directly.
    /// </summary>
    [Parameter]
    public DailyFPSOHelangProduction Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; }

    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// Recomputed on every render from MenuAction, so a new MenuAction value switches all inputs
    /// between editable and read-only without any extra state.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Parameter names are passed as strings, so each must match a parameter on DailyDialog
        // exactly; a typo shows up only at run time, not at compile time.
        builder.OpenComponent<DailyDialog<DailyFPSOHelangProduction>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The explicit cast is needed because AddComponentParameter takes an object and a bare
        // method group has no type to convert to.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    private void BuildFields(RenderTreeBuilder builder)
    {
        // Each row gets its own constant sequence number from 10 to 30. The renderer uses these to
        // match rows across renders, so a new row needs an unused number rather than a renumbering
        // of existing ones.
        AddNumericRow(builder, 10, "FPSO Cumulative Gas Export (MMscf)", "FPSOCumulativeGasExport", "Enter FPSO cumulative gas export (MMscf) ...",
            Item.FPSOCumulativeGasExport, value => Item.FPSOCumulativeGasExport = value, () => Item.FPSOCumulativeGasExport);
        AddNumericRow(builder, 11, "FPSO Gas Export GODC Plan", "FPSOGasExportGODCPlan", "Enter FPSO gas export GODC plan ...",
            Item.FPSOGasExportGODCPlan, value => Item.FPSOGasExportGODCPlan = value, () => Item.FPSOGasExportGODCPlan);
        AddTextAreaRow(builder, 12, "FPSO Cumulative Gas Export Remark", "FPSOCumulativeGasExportRemark", RemarkPlaceholder,
            Item.FPSOCumulativeGasExportRemark, value => Item.FPSOCumulativeGasExportRemark = value, () => Item.FPSOCumulativeGasExportRemark);
        AddNumericRow(builder, 13, "FPSO Cumulative Crude Oil (bbl)", "FPSOCumulativeCrudeOil", "Enter FPSO cumulative crude Oil (bbl) ...",
            Item.FPSOCumulativeCrudeOil, value => Item.FPSOCumulativeCrudeOil = value, () => Item.FPSOCumulativeCrudeOil);
        AddTextAreaRow(builder, 14, "FPSO Cumulative Crude Oil Remark", "FPSOCumulativeCrudeOilRemark", RemarkPlaceholder,
            Item.FPSOCumulativeCrudeOilRemark, value => Item.FPSOCumulativeCrudeOilRemark = value, () => Item.FPSOCumulativeCrudeOilRemark);
        AddNumericRow(builder, 15, "FPSO Crude API Reading Inlet Sep", "FPSOCrudeAPIReadingInletSep", "Enter FPSO crude API reading inlet sep ...",
            Item.FPSOCrudeAPIReadingInletSep, value => Item.FPSOCrudeAPIReadingInletSep = value, () => Item.FPSOCrudeAPIReadingInletSep);
        // This field is free text for the tank identifier, so it reuses the text-area helper with
        // its own placeholder instead of RemarkPlaceholder.
        AddTextAreaRow(builder, 16, "FPSO Crude Receiving Tank", "FPSOCrudeAPIReadingReceivingTankCOTNumber", "Enter FPSO Crude Receiving Tank...",
            Item.FPSOCrudeAPIReadingReceivingTankCOTNumber, value => Item.FPSOCrudeAPIReadingReceivingTankCOTNumber = value, () => Item.FPSOCrudeAPIReadingReceivingTankCOTNumber);
        AddNumericRow(builder, 17, "FPSO Crude API Reading Receiving Tank", "FPSOCrudeAPIReadingReceivingTank", "Enter FPSO crude API reading receiving tank...",
            Item.FPSOCrudeAPIReadingReceivingTank, value => Item.FPSOCrudeAPIReadingReceivingTank = value, () => Item.FPSOCrudeAPIReadingReceivingTank);
        AddNumericRow(builder, 18, "Estimated HIP Crude to FPSO (bbl)", "EstimatedHIPCrudeToFPSO", "Enter estimated HIP crude to FPSO (bbl) ...",
            Item.EstimatedHIPCrudeToFPSO, value => Item.EstimatedHIPCrudeToFPSO = value, () => Item.EstimatedHIPCrudeToFPSO);
        AddTextAreaRow(builder, 19, "Estimated HIP Crude to FPSO Remark", "EstimatedHIPCrudeToFPSORemark", RemarkPlaceholder,
            Item.EstimatedHIPCrudeToFPSORemark, value => Item.EstimatedHIPCrudeToFPSORemark = value, () => Item.EstimatedHIPCrudeToFPSORemark);
        AddNumericRow(builder, 20, "Estimated LWP Crude to FPSO (bbl)", "EstimatedLWPCrudeToFPSO", "Enter estimated LWP crude to FPSO (bbl) ...",
            Item.EstimatedLWPCrudeToFPSO, value => Item.EstimatedLWPCrudeToFPSO = value, () => Item.EstimatedLWPCrudeToFPSO);
        AddTextAreaRow(builder, 21, "Estimated LWP Crude to FPSO Remark", "EstimatedLWPCrudeToFPSORemark", RemarkPlaceholder,
            Item.EstimatedLWPCrudeToFPSORemark, value => Item.EstimatedLWPCrudeToFPSORemark = value, () => Item.EstimatedLWPCrudeToFPSORemark);
        AddNumericRow(builder, 22, "Estimated HIP Condy Divert to FPSO (bbl)", "HIPCondyDivertToFPSO", "Enter estimated HIP condy divert to FPSO (bbl) ...",
            Item.HIPCondyDivertToFPSO, value => Item.HIPCondyDivertToFPSO = value, () => Item.HIPCondyDivertToFPSO);
        AddTextAreaRow(builder, 23, "Estimated HIP Condy Divert to FPSO Remark", "HIPCondyDivertToFPSORemark", RemarkPlaceholder,
            Item.HIPCondyDivertToFPSORemark, value => Item.HIPCondyDivertToFPSORemark = value, () => Item.HIPCondyDivertToFPSORemark);
        AddNumericRow(builder, 24, "FPSO Cumulative Water Production (bbl)", "FPSOCumulativeWaterProduction", "Enter FPSO cumulative water production (bbl) ...",
            Item.FPSOCumulativeWaterProduction, value => Item.FPSOCumulativeWaterProduction = value, () => Item.FPSOCumulativeWaterProduction);
        AddTextAreaRow(builder, 25, "FPSO Cumulative Water Production Remark", "FPSOCumulativeWaterProductionRemark", RemarkPlaceholder,
            Item.FPSOCumulativeWaterProductionRemark, value => Item.FPSOCumulativeWaterProductionRemark = value, () => Item.FPSOCumulativeWaterProductionRemark);
        AddNumericRow(builder, 26, "FPSO Flaring (MMscf)", "FPSOFlaring", "Enter FPSO flaring (MMscf) ...",
            Item.FPSOFlaring, value => Item.FPSOFlaring = value, () => Item.FPSOFlaring);
        AddTextAreaRow(builder, 27, "FPSO Flaring Remark", "FPSOFlaringRemark", RemarkPlaceholder,
            Item.FPSOFlaringRemark, value => Item.FPSOFlaringRemark = value, () => Item.FPSOFlaringRemark);
        AddNumericRow(builder, 28, "FPSO Fuel Gas Consumption (MMscf)", "FPSOFuelGasConsumption", "Enter FPSO fuel gas consumption (MMscf) ...",
            Item.FPSOFuelGasConsumption, value => Item.FPSOFuelGasConsumption = value, () => Item.FPSOFuelGasConsumption);
        AddTextAreaRow(builder, 29, "FPSO Fuel Gas Consumption Remark", "FPSOFuelGasConsumptionRemark", RemarkPlaceholder,
            Item.FPSOFuelGasConsumptionRemark, value => Item.FPSOFuelGasConsumptionRemark = value, () => Item.FPSOFuelGasConsumptionRemark);
        AddDateRow(builder, 30);
    }

    /// <summary>
    /// The row is wrapped in a region so that the inner sequence numbers restart inside it. That
    /// lets every helper reuse 10 to 18 for its input and 0 to 8 for the label markup without
    /// clashing with other rows.
    /// </summary>
    private void AddNumericRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder,
        decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
    {
        builder.OpenRegion(sequence);
        OpenRow(builder, label);
        builder.OpenComponent<RadzenNumeric<decimal?>>(10);
        builder.AddComponentParameter(11, "Name", name);
        builder.AddComponentParameter(12, "class", "w-100");
        // Disabled follows isViewing, so in view mode the value is shown but cannot be changed.
        builder.AddComponentParameter(13, "Disabled", isViewing);
        builder.AddComponentParameter(14, "Placeholder", placeholder);
        builder.AddComponentParameter(15, "id", name);
        builder.AddComponentParameter(16, "Value", value);
        // Creating the callback with this as its receiver routes the change through this
        // component's event handling, so ComponentBase re-renders after setValue writes the new
        // value onto Item.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        // ValueExpression identifies which model property the input edits, which form validation
        // and field tracking use to locate the field.
        builder.AddComponentParameter(18, "ValueExpression", valueExpression);
        builder.CloseComponent();
        CloseRow(builder);
        builder.CloseRegion();
    }

    /// <summary>
    /// Same row layout as the numeric helper, but for strings. A null value simply shows an empty
    /// box with the placeholder.
    /// </summary>
    private void AddTextAreaRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder,
        string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenRegion(sequence);
        OpenRow(builder, label);
        builder.OpenComponent<RadzenTextArea>(10);
        builder.AddComponentParameter(11, "Name", name);
        builder.AddComponentParameter(12, "class", "w-100");
        builder.AddComponentParameter(13, "Placeholder", placeholder);
        builder.AddComponentParameter(14, "Disabled", isViewing);
        builder.AddComponentParameter(15, "Value", value);
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(17, "ValueExpression", valueExpression);
        builder.CloseComponent();
        CloseRow(builder);
        builder.CloseRegion();
    }

    /// <summary>
    /// Only one date row exists, so its bindings to Item.DateUI are written inline rather than
    /// passed in as arguments.
    /// </summary>
    private void AddDateRow(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        OpenRow(builder, "Date");
        builder.OpenComponent<RadzenDatePicker<DateTime>>(10);
        builder.AddComponentParameter(11, "class", "w-100");
        // "d" is the .NET standard short-date pattern, and ShowTime false keeps the picker to the
        // date alone.
        builder.AddComponentParameter(12, "DateFormat", "d");
        builder.AddComponentParameter(13, "ShowTime", false);
        // The date can be chosen only for a record that has not been saved yet. With Id 0 in edit
        // mode the picker is enabled; with Id 7, or in view mode, it is disabled.
        builder.AddComponentParameter(14, "Disabled", Item.Id > 0 || isViewing);
        builder.AddComponentParameter(15, "Value", (object)Item.DateUI);
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
        // The lambda is cast explicitly because the parameter is passed as an object, and without
        // a target type the compiler could not turn it into an expression tree.
        builder.AddComponentParameter(17, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
        builder.CloseComponent();
        CloseRow(builder);
        builder.CloseRegion();
    }

    /// <summary>
    /// Opens three levels: the row div, a four-column label cell that is closed again here, and an
    /// eight-column cell that is left open. The caller places its input in that open cell and must
    /// then call CloseRow.
    /// </summary>
    private static void OpenRow(RenderTreeBuilder builder, string label)
    {
        // Sequence numbers 0 to 8 here sit in the caller's region below the 10 and higher used for
        // inputs, so the two never collide.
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

    private static void CloseRow(RenderTreeBuilder builder)
    {
        // The first call closes the eight-column input cell opened by OpenRow, and the second
        // closes the outer row div. The two must stay paired with OpenRow, or later rows would
        // nest inside this one.
        builder.CloseElement();
        builder.CloseElement();
    }
}
