/*
 * Shows daily logistic records in a grid by wrapping the shared DailyDataGrid, with LogisticDialog
 * as the dialog type it is given, and passing this component's parameters straight through to it.
 * The wrapper renders that grid with three columns: logistic name, remark and a date column that
 * can be hidden. The grid reference is captured during rendering, so ReloadAsync and CommonFilter
 * work only once the component has rendered at least once.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.Logistic;

using System.Collections.ObjectModel;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Logistics;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

public class LogisticDataGrid : ComponentBase
{
    [Parameter]
    public Collection<DailyLogistic> Data { get; set; }

    [Parameter]
    public EventCallback<Collection<DailyLogistic>> DataChanged { get; set; }

    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; }

    [Parameter]
    public bool ShowRefreshButton { get; set; }

    [Parameter]
    public bool PagerAlwaysVisible { get; set; }

    [Parameter]
    public bool ShowDateColumn { get; set; }

    [Parameter]
    public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Has no storage of its own: reads and writes go to the captured grid's CommonFilter, so
    /// DailyDataGrid must be set by a render before this is used.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get => DailyDataGrid.CommonFilter; 
        set => DailyDataGrid.CommonFilter = value; 
    }

    public CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyLogistic, LogisticDialog> DailyDataGrid { get; set; }

    public Task ReloadAsync()
    {
        // Passes true to the grid's ReloadAsync.
        return DailyDataGrid.ReloadAsync(true);
    }

    /// <summary>
    /// Each builder call gets a fixed sequence number so Blazor can diff renders; numbers must stay
    /// unique and increasing within this method, and gaps are harmless.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyLogistic, LogisticDialog>>(4);
        builder.AddComponentParameter(5, "LoadData", LoadData);
        // DataChanged is forwarded as the grid's OnItemsChanged, which is the route by which the
        // parent hears about item changes.
        builder.AddComponentParameter(6, "OnItemsChanged", DataChanged);
        builder.AddComponentParameter(7, "ReportDate", ReportDate);
        builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(9, "Items", Data);
        // The two-way binding for Items only stores the grid's new collection in Data, so this
        // component's copy follows the grid's.
        builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyLogistic>>(this, value => Data = value));
        builder.AddComponentParameter(11, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<RadzenDataGridColumn<DailyLogistic>>(12);
            columns.AddComponentParameter(13, "CssClass", "center-grid-content");
            columns.AddComponentParameter(14, "HeaderCssClass", "center-grid-title");
            columns.AddComponentParameter(15, "Property", "LogisticName");
            columns.AddComponentParameter(16, "Title", "Logistic Name");
            columns.AddComponentParameter(17, "Width", "40px");
            // Frozen keeps the name column pinned while the other columns scroll sideways.
            columns.AddComponentParameter(18, "Frozen", true);
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<DailyLogistic>>(20);
            columns.AddComponentParameter(21, "CssClass", "center-grid-content");
            columns.AddComponentParameter(22, "HeaderCssClass", "center-grid-title");
            columns.AddComponentParameter(23, "Property", "Remark");
            columns.AddComponentParameter(24, "Title", "Remark");
            columns.AddComponentParameter(25, "Width", "100px");
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<DailyLogistic>>(27);
            columns.AddComponentParameter(28, "CssClass", "center-grid-content");
            columns.AddComponentParameter(29, "HeaderCssClass", "center-grid-title");
            columns.AddComponentParameter(30, "Property", "Date");
            columns.AddComponentParameter(31, "Title", "Date");
            columns.AddComponentParameter(32, "Width", "30px");
            // The date column starts sorted descending, so the newest records come first.
            columns.AddComponentParameter(33, "SortOrder", (SortOrder?)SortOrder.Descending);
            columns.AddComponentParameter(34, "Visible", ShowDateColumn);
            columns.AddComponentParameter(35, "Template", (RenderFragment<DailyLogistic>)(dailyLogistic => template =>
            {
                // Converts Date to local time and formats it with the current culture's short date
                // pattern "d", so no time part is shown.
                template.AddContent(36, $"{dailyLogistic.Date.ToLocalTime():d}");
            }));
            columns.CloseComponent();
        }));
        // Runs on every render and stores the rendered grid instance, which ReloadAsync and
        // CommonFilter rely on.
        builder.AddComponentReferenceCapture(37, value => DailyDataGrid = (CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyLogistic, LogisticDialog>)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
