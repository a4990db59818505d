/*
 * Shows daily FPSO Helang production records in the shared generic daily data grid, laid out
 * inside a row and column div pair. The parent's LoadData callback, report date and pager flag are
 * passed straight through to that grid. The grid's column set is the render fragment BuildColumns,
 * which builds each column with one of two static helpers: a plain property column, or a remark
 * column whose template keeps line breaks. After rendering, the grid instance is stored in
 * DailyDataGrid so callers can reach it.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction;

using System.Globalization;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

/// <summary>
/// Production FPSO Helang data grid.
/// </summary>
public class ProductionFPSOHelangDataGrid : ComponentBase
{

    /// <summary>
    /// Gets or sets the load data event callback.
    /// </summary>
    /// <value>
    /// The load data.
    /// </value>
    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [show refresh button].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [show refresh button]; otherwise, <c>false</c>.
    /// </value>
    [Parameter]
    public bool ShowRefreshButton { get; set; } = false;

    /// <summary>
    /// Gets or sets a value indicating whether [pager always visible].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [pager always visible]; otherwise, <c>false</c>.
    /// </value>
    [Parameter]
    public bool PagerAlwaysVisible { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [show date column].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [show date column]; otherwise, <c>false</c>.
    /// </value>
    [Parameter]
    public bool ShowDateColumn { get; set; }

    /// <summary>
    /// Gets or sets the report date.
    /// </summary>
    /// <value>
    /// The report date.
    /// </value>
    [Parameter]
    public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Daily Data Grids
    /// </summary>
    public DailyDataGrid<DailyFPSOHelangProduction, FPSOHelangProductionDialog> DailyDataGrid { get; set; }

    /// <summary>
    /// Renders the grid inside a row and column layout.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<DailyDataGrid<DailyFPSOHelangProduction, FPSOHelangProductionDialog>>(4);
        // Forwards the parent's LoadData callback with this component as the receiver, so paging,
        // sorting and filtering requests from the grid reach the parent's handler.
        builder.AddAttribute(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
        builder.AddAttribute(6, "ReportDate", ReportDate);
        builder.AddAttribute(7, "PagerAlwaysVisible", PagerAlwaysVisible);
        // Passes the method group as a RenderFragment, so the columns are rebuilt on each grid
        // render and pick up the current ShowDateColumn value.
        builder.AddAttribute(8, "Columns", (RenderFragment)BuildColumns);
        // Uses sequence 132, just past the last number used by the date column (131), so it never
        // collides with the column sequences.
        builder.AddComponentReferenceCapture(132, value =>
        {
            DailyDataGrid = (DailyDataGrid<DailyFPSOHelangProduction, FPSOHelangProductionDialog>)value;
        });
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals in blocks. A plain column uses three numbers and is
        // spaced by 4, for example 9, 10 and 11, with the next column at 13. A remark column uses
        // seven numbers and is spaced by 8, for example 17 to 23, with the next column at 25.
        // Inserting a column means choosing a free block that keeps this spacing.
        AddColumn(builder, 9, "FPSOCumulativeGasExport", "FPSO Cumulative Gas Export (MMscf)");
        AddColumn(builder, 13, "FPSOGasExportGODCPlan", "FPSO Gas Export FODC Plan");
        AddRemarkColumn(builder, 17, "FPSOCumulativeGasExportRemark", "FPSO Cumulative Gas Export Remark", item => item.FPSOCumulativeGasExportRemark);
        AddColumn(builder, 25, "FPSOCumulativeCrudeOil", "FPSO Cumulative Crude Oil (bbl)");
        AddRemarkColumn(builder, 29, "FPSOCumulativeCrudeOilRemark", "FPSO Cumulative Crude Oil Remark", item => item.FPSOCumulativeCrudeOilRemark);
        AddColumn(builder, 37, "FPSOCrudeAPIReadingInletSep", "FPSO Crude API reading Inlet Sep");
        // Uses the remark helper, so this value is shown through the pre-wrap template rather than
        // the column's default rendering.
        AddRemarkColumn(builder, 41, "FPSOCrudeAPIReadingReceivingTankCOTNumber", "FPSO Crude Receiving Tank", item => item.FPSOCrudeAPIReadingReceivingTankCOTNumber);
        AddColumn(builder, 49, "FPSOCrudeAPIReadingReceivingTank", "FPSO Crude API Reading Receiving Tank");
        AddColumn(builder, 53, "EstimatedHIPCrudeToFPSO", "Estimated HIP Crude to FPSO (bbl)");
        AddRemarkColumn(builder, 57, "EstimatedHIPCrudeToFPSORemark", "Estimated HIP Crude to FPSO Remark", item => item.EstimatedHIPCrudeToFPSORemark);
        AddColumn(builder, 65, "EstimatedLWPCrudeToFPSO", "Estimated LWP Crude to FPSO (bbl)");
        AddRemarkColumn(builder, 69, "EstimatedLWPCrudeToFPSORemark", "Estimated LWP Crude to FPSO Remark", item => item.EstimatedLWPCrudeToFPSORemark);
        AddColumn(builder, 77, "HIPCondyDivertToFPSO", "Estimated HIP Condy Divert to FPSO (bbl)");
        AddRemarkColumn(builder, 81, "HIPCondyDivertToFPSORemark", "Estimated HIP Condy Divert to FPSO Remark", item => item.HIPCondyDivertToFPSORemark);
        AddColumn(builder, 89, "FPSOCumulativeWaterProduction", "FPSO Cumulative Water Production (bbl)");
        AddRemarkColumn(builder, 93, "FPSOCumulativeWaterProductionRemark", "FPSO Cumulative Water Production Remark", item => item.FPSOCumulativeWaterProductionRemark);
        AddColumn(builder, 101, "FPSOFlaring", "FPSO Flaring (MMscf)");
        AddRemarkColumn(builder, 105, "FPSOFlaringRemark", "FPSO Flaring Remark", item => item.FPSOFlaringRemark);
        AddColumn(builder, 113, "FPSOFuelGasConsumption", "FPSO Fuel Gas Consumption (MMscf)");
        AddRemarkColumn(builder, 117, "FPSOFuelGasConsumptionRemark", "FPSO Fuel Gas Consumption Remark", item => item.FPSOFuelGasConsumptionRemark);

        builder.OpenComponent<RadzenDataGridColumn<DailyFPSOHelangProduction>>(125);
        builder.AddAttribute(126, "Property", "Date");
        builder.AddAttribute(127, "Title", "Date");
        // The descending sort is set whatever ShowDateColumn is, so hiding the column does not
        // remove this sort setting.
        builder.AddAttribute(128, "SortOrder", (SortOrder?)SortOrder.Descending);
        builder.AddAttribute(129, "Visible", ShowDateColumn);
        builder.AddAttribute(130, "Template", (RenderFragment<DailyFPSOHelangProduction>)(item => content =>
        {
            // The "d" format gives the current culture's short date pattern. If DateUI is null,
            // string.Format writes an empty string.
            content.AddContent(131, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a column with only Property and Title, so the grid shows the property value without a
    /// custom template. It uses the sequence numbers from sequence through sequence + 2.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title)
    {
        builder.OpenComponent<RadzenDataGridColumn<DailyFPSOHelangProduction>>(sequence);
        builder.AddAttribute(sequence + 1, "Property", property);
        builder.AddAttribute(sequence + 2, "Title", title);
        builder.CloseComponent();
    }

    /// <summary>
    /// The remark delegate supplies the cell content and returns object, which AddContent renders
    /// as text. The lambda captures sequence, so the template's numbers (sequence + 4 to + 6) are
    /// consistent on every render. In total this helper uses the numbers from sequence through
    /// sequence + 6.
    /// </summary>
    private static void AddRemarkColumn(RenderTreeBuilder builder, int sequence, string property, string title, Func<DailyFPSOHelangProduction, object> remark)
    {
        builder.OpenComponent<RadzenDataGridColumn<DailyFPSOHelangProduction>>(sequence);
        builder.AddAttribute(sequence + 1, "Property", property);
        builder.AddAttribute(sequence + 2, "Title", title);
        builder.AddAttribute(sequence + 3, "Template", (RenderFragment<DailyFPSOHelangProduction>)(item => content =>
        {
            content.OpenElement(sequence + 4, "p");
            // The pre-wrap style keeps newlines and repeated spaces in multi-line remark text
            // while still wrapping long lines within the cell.
            content.AddAttribute(sequence + 5, "style", "white-space:pre-wrap");
            content.AddContent(sequence + 6, remark(item));
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
