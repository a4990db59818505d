/*
 * Renders a Bootstrap row and column that hold the shared DailyDataGrid, set up for
 * DailySK10Production rows and edited through ProductionSK10Dialog. The parent's LoadData
 * callback, ReportDate and PagerAlwaysVisible are passed to the grid, and the grid's columns come
 * from a render fragment built in this class. After rendering, the grid instance is exposed
 * through the DailyDataGrid property so that a parent component can reach it.
 */
using System.Globalization;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction;

public class ProductionSK10DataGrid : ComponentBase
{
    [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
    [Parameter] public bool ShowRefreshButton { get; set; } = false;
    [Parameter] public bool PagerAlwaysVisible { get; set; } = false;
    [Parameter] public bool ShowDateColumn { get; set; } = false;
    [Parameter] public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Set by the reference capture during rendering, so it stays null until the first render has
    /// run. Parents should only use it from OnAfterRender onward.
    /// </summary>
    public DailyDataGrid<DailySK10Production, ProductionSK10Dialog> DailyDataGrid { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so that Blazor's diff can match frames between
        // renders. Each builder delegate, including the column fragment and cell templates,
        // numbers its own frames from 0.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");

        builder.OpenComponent<DailyDataGrid<DailySK10Production, ProductionSK10Dialog>>(4);
        builder.AddAttribute(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
        builder.AddAttribute(6, "ReportDate", ReportDate);
        builder.AddAttribute(7, "PagerAlwaysVisible", PagerAlwaysVisible);
        // The method group is cast to RenderFragment so the grid renders the columns inside
        // itself, where they attach to the Radzen grid.
        builder.AddAttribute(8, "Columns", (RenderFragment)BuildColumns);
        builder.AddComponentReferenceCapture(9, value => DailyDataGrid = (DailyDataGrid<DailySK10Production, ProductionSK10Dialog>)value);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The first two columns are frozen, so they stay in view during horizontal scrolling, and they
    /// are not pickable, so the column picker cannot hide them.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGridColumn<DailySK10Production>>(0);
        builder.AddAttribute(1, "Property", "SK10CumulativeGasExport");
        builder.AddAttribute(2, "Filterable", false);
        builder.AddAttribute(3, "Title", "SK10 Cumulative Gas Export (MMscf) ");
        builder.AddAttribute(4, "Frozen", true);
        builder.AddAttribute(5, "Pickable", false);
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<DailySK10Production>>(6);
        builder.AddAttribute(7, "Property", "SK10GasExportGODCPlan");
        builder.AddAttribute(8, "Filterable", false);
        builder.AddAttribute(9, "Title", "SK10 Gas Export GODC Plan (MMscfd)");
        builder.AddAttribute(10, "Frozen", true);
        builder.AddAttribute(11, "Pickable", false);
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<DailySK10Production>>(12);
        builder.AddAttribute(13, "Property", "SK10GasExportGODCPlanRemark");
        builder.AddAttribute(14, "Title", "Remark");
        // A custom template replaces the default cell text so that pre-wrap keeps the line breaks
        // of multi-line remarks typed in the dialog's text area.
        builder.AddAttribute(15, "Template", (RenderFragment<DailySK10Production>)(item => remarkBuilder =>
        {
            remarkBuilder.OpenElement(0, "p");
            remarkBuilder.AddAttribute(1, "style", "white-space:pre-wrap");
            remarkBuilder.AddContent(2, item.SK10GasExportGODCPlanRemark);
            remarkBuilder.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<DailySK10Production>>(16);
        builder.AddAttribute(17, "Property", "Date");
        builder.AddAttribute(18, "Title", "Date");
        // The grid starts sorted by Date in descending order, so the latest days are listed first.
        builder.AddAttribute(19, "SortOrder", (SortOrder?)SortOrder.Descending);
        // Hidden unless the parent sets ShowDateColumn.
        builder.AddAttribute(20, "Visible", ShowDateColumn);
        builder.AddAttribute(21, "Template", (RenderFragment<DailySK10Production>)(item => dateBuilder =>
        {
            // The cell shows DateUI in the current culture's short-date pattern "d", while sorting
            // goes through the Date property named above.
            dateBuilder.AddContent(0, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
        }));
        builder.CloseComponent();
    }
}
