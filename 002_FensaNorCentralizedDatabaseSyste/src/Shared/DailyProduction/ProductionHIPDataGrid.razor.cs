/*
 * Shows daily HIP production records in a table by putting a generic DailyDataGrid inside nested
 * row and col divs and giving it a fixed set of Radzen columns. LoadData, ReportDate and
 * PagerAlwaysVisible are handed straight to the inner grid, while ShowDateColumn only switches the
 * final Date column on or off. Two static helpers build the columns: plain ones bound by property
 * name and title, and remark ones whose template keeps the text's line breaks. Once rendered, the
 * inner grid instance is stored in DailyDataGrid so a parent can reach it.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction;

public class ProductionHIPDataGrid : ComponentBase
{
  #region Parameter
  [Parameter] 
  public EventCallback<Radzen.LoadDataArgs> LoadData { get; set; }
  [Parameter]
  public bool ShowRefreshButton { get; set; } = false;
  [Parameter]
  public bool PagerAlwaysVisible { get; set; }

  [Parameter]
  public bool ShowDateColumn { get; set; }

  [Parameter]
  public DateTimeOffset? ReportDate { get; set; }
  #endregion

  #region Data
  /// <summary>
  /// Filled in by the reference capture during rendering, so it stays null until the first render
  /// has run.
  /// </summary>
  public DailyDataGrid<DailyHIPProduction, ProductionHIPDialog> DailyDataGrid { get; set; }
  #endregion

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "row");
    builder.OpenElement(2, "div");
    builder.AddAttribute(3, "class", "col");

    builder.OpenComponent<DailyDataGrid<DailyHIPProduction, ProductionHIPDialog>>(4);
    // Wrapping the callback with this component as receiver means this component re-renders after
    // the handler finishes.
    builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<Radzen.LoadDataArgs>(this, LoadData));
    builder.AddComponentParameter(6, "ReportDate", ReportDate);
    builder.AddComponentParameter(7, "PagerAlwaysVisible", PagerAlwaysVisible);
    // The grid calls this fragment with its own builder, so the column sequence numbers below form
    // a separate range.
    builder.AddAttribute(8, "Columns", (RenderFragment)(columns =>
    {
      // Each column gets its own block of sequence numbers. A plain column uses sequence to
      // sequence+2, and the next column starts 4 later. A remark column uses sequence to
      // sequence+6, and the next starts 8 later. For example, 17 takes 17 to 23 and the next
      // column starts at 25. Any new column must get a block that does not overlap and that keeps
      // the order rising.
      AddColumn(columns, 9, "HIPCumulativeGasExport", "HIP Cumulative Gas Export (MMscf)");
      AddColumn(columns, 13, "HIPGasExportGODCPlan", "HIP Gas Export GODC Plan");
      AddRemarkColumn(columns, 17, "HIPCumulativeGasExportRemark", "HIP Cumulative Gas Export Remark", item => item.HIPCumulativeGasExportRemark);
      AddColumn(columns, 25, "HIPCumulativeCondensateExport", "HIP Cumulative Condensate Export (bbl)");
      AddRemarkColumn(columns, 29, "HIPCumulativeCondensateExportRemark", "HIP Cumulative Condensate Export Remark", item => item.HIPCumulativeCondensateExportRemark);
      AddColumn(columns, 37, "HIPCumulativeWaterProduction", "HIP Cumulative Water Production (bbl)");
      AddRemarkColumn(columns, 41, "HIPCumulativeWaterProductionRemark", "HIP Cumulative Water Production Remark", item => item.HIPCumulativeWaterProductionRemark);
      AddColumn(columns, 49, "FuelGas", "Fuel Gas (MMscf)");
      AddRemarkColumn(columns, 53, "FuelGasRemark", "Fuel Gas Remark", item => item.FuelGasRemark);
      AddColumn(columns, 61, "HPVent", "HP Vent (MMscf)");
      AddRemarkColumn(columns, 65, "HPVentRemark", "HP Vent Remark", item => item.HPVentRemark);
      AddColumn(columns, 73, "LPVent", "LP Vent (MMscf)");
      AddRemarkColumn(columns, 77, "LPVentRemark", "LP Vent Remark", item => item.LPVentRemark);
      AddColumn(columns, 85, "WaterContentInGas", "Water Content in Gas (lb/MMscf)");
      AddRemarkColumn(columns, 89, "WaterContentInGasRemark", "Water Content in Gas Remark", item => item.WaterContentInGasRemark);
      AddColumn(columns, 97, "CondensateWaterCutMeterPercentage", "Condensate Water Cut Meter (%)");
      AddColumn(columns, 101, "CondensateWaterCutMeterPPM", "Condensate Water Cut Meter (PPM)");
      AddRemarkColumn(columns, 105, "CondensateWaterCutMeterRemark", "Condensate Water Cut Meter Remark", item => item.CondensateWaterCutMeterRemark);
      AddColumn(columns, 113, "OilInWaterReading", "Oil In Water Reading (PPM)");
      AddRemarkColumn(columns, 117, "OilInWaterReadingRemark", "Oil In Water Reading Remark", item => item.OilInWaterReadingRemark);

      // The Date column comes last and starts sorted descending. When ShowDateColumn is false it
      // is hidden but still part of the column set.
      columns.OpenComponent<RadzenDataGridColumn<DailyHIPProduction>>(125);
      columns.AddComponentParameter(126, "Property", "Date");
      columns.AddComponentParameter(127, "Title", "Date");
      columns.AddComponentParameter(128, "SortOrder", (Radzen.SortOrder?)Radzen.SortOrder.Descending);
      columns.AddComponentParameter(129, "Visible", ShowDateColumn);
      columns.AddAttribute(130, "Template", (RenderFragment<DailyHIPProduction>)(item => content =>
      {
        // The "d" format gives the short date pattern of the current culture.
        content.AddContent(131, $"{item.DateUI:d}");
      }));
      columns.CloseComponent();
    }));
    builder.AddComponentReferenceCapture(132, component => DailyDataGrid = (DailyDataGrid<DailyHIPProduction, ProductionHIPDialog>)component);
    builder.CloseComponent();

    builder.CloseElement();
    builder.CloseElement();
  }

  /// <summary>
  /// With no template, Radzen shows the value of the bound property as is.
  /// </summary>
  private static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title)
  {
    builder.OpenComponent<RadzenDataGridColumn<DailyHIPProduction>>(sequence);
    builder.AddComponentParameter(sequence + 1, "Property", property);
    builder.AddComponentParameter(sequence + 2, "Title", title);
    builder.CloseComponent();
  }

  private static void AddRemarkColumn(RenderTreeBuilder builder, int sequence, string property, string title, Func<DailyHIPProduction, string> remark)
  {
    builder.OpenComponent<RadzenDataGridColumn<DailyHIPProduction>>(sequence);
    builder.AddComponentParameter(sequence + 1, "Property", property);
    builder.AddComponentParameter(sequence + 2, "Title", title);
    // The closure captures this call's sequence and remark delegate, so each remark column shows
    // its own field.
    builder.AddAttribute(sequence + 3, "Template", (RenderFragment<DailyHIPProduction>)(item => content =>
    {
      content.OpenElement(sequence + 4, "p");
      // pre-wrap keeps newlines and runs of spaces in the remark, and long lines still wrap.
      content.AddAttribute(sequence + 5, "style", "white-space:pre-wrap");
      content.AddContent(sequence + 6, remark(item));
      content.CloseElement();
    }));
    builder.CloseComponent();
  }
}
