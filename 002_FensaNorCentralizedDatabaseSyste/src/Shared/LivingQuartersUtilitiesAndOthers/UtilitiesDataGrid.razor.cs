/*
 * Wraps the shared DailyDataGrid for DailyUtility rows, uses UtilityDialog as its item dialog, and
 * defines its four columns. Loading is delegated: LoadData is forwarded unchanged, and item
 * changes are reported through DataChanged, while the inner grid's ItemsChanged writes back into
 * Data. The inner grid instance is captured during rendering, and CommonFilter and ReloadAsync
 * forward to it, so both only work after the first render.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities;

namespace FensaNor.CentralizedDatabaseSystem.Shared.LivingQuartersUtilitiesAndOthers;

public class UtilitiesDataGrid : ComponentBase
{
    [Parameter]
    public Collection<DailyUtility> Data { get; set; } = default!;
    [Parameter]
    public EventCallback<Collection<DailyUtility>> DataChanged { get; set; }
    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; } = default!;
    [Parameter]
    public bool ShowRefreshButton { get; set; }


    [Parameter]
    public bool PagerAlwaysVisible { get; set; }

    /// <summary>
    /// Controls only whether the date column is visible. The column keeps its descending sort
    /// setting either way.
    /// </summary>
    [Parameter]
    public bool ShowDateColumn { get; set; } = false;

    [Parameter]
    public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Reads and writes the filter on the captured inner grid. Before the first render that
    /// reference is still null, so accessing this property then throws.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get => DailyDataGrid.CommonFilter;
        set => DailyDataGrid.CommonFilter = value;
    }

    public DailyDataGrid<DailyUtility, UtilityDialog> DailyDataGrid { get; set; } = default!;

    public async Task ReloadAsync()
    {

        await DailyDataGrid.ReloadAsync(true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<DailyDataGrid<DailyUtility, UtilityDialog>>(4);
        builder.AddComponentParameter(5, "LoadData", LoadData);
        builder.AddComponentParameter(6, "OnItemsChanged", DataChanged);
        builder.AddComponentParameter(7, "ReportDate", ReportDate);
        builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(9, "Items", Data);
        // Updates only this component's Data property. The parent learns of changes through
        // OnItemsChanged.
        builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyUtility>>(this, value => Data = value));
        builder.AddAttribute(11, "Columns", (RenderFragment)BuildColumns);
        // Stores the rendered inner grid instance so CommonFilter and ReloadAsync can reach it.
        builder.AddComponentReferenceCapture(12, reference => DailyDataGrid = (DailyDataGrid<DailyUtility, UtilityDialog>)reference);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildColumns(RenderTreeBuilder columns)
    {
        columns.OpenComponent<RadzenDataGridColumn<DailyUtility>>(20);
        columns.AddComponentParameter(21, "CssClass", "center-grid-content");
        columns.AddComponentParameter(22, "HeaderCssClass", "center-grid-title");
        columns.AddComponentParameter(23, "Property", "UtilityName");
        columns.AddComponentParameter(24, "Title", "Utility Name");
        // Freezing keeps the utility name in view while the other columns scroll horizontally.
        columns.AddComponentParameter(25, "Frozen", true);
        columns.CloseComponent();

        columns.OpenComponent<RadzenDataGridColumn<DailyUtility>>(30);
        columns.AddComponentParameter(31, "CssClass", "center-grid-content");
        columns.AddComponentParameter(32, "HeaderCssClass", "center-grid-title");
        columns.AddComponentParameter(33, "Property", "Status");
        columns.AddComponentParameter(34, "Title", "Status");
        // Status display is delegated to StatusGridColumnTemplate, which receives only the status
        // string.
        columns.AddAttribute(35, "Template", (RenderFragment<DailyUtility>)(item => cell =>
        {
            cell.OpenComponent<StatusGridColumnTemplate>(36);
            cell.AddComponentParameter(37, "Status", item.Status);
            cell.CloseComponent();
        }));
        columns.CloseComponent();

        columns.OpenComponent<RadzenDataGridColumn<DailyUtility>>(40);
        columns.AddComponentParameter(41, "CssClass", "center-grid-content");
        columns.AddComponentParameter(42, "HeaderCssClass", "center-grid-title");
        columns.AddComponentParameter(43, "Property", "Remark");
        columns.AddComponentParameter(44, "Title", "Remark");
        columns.AddAttribute(45, "Template", (RenderFragment<DailyUtility>)(item => cell =>
        {
            cell.OpenElement(46, "p");
            // pre-wrap keeps the line breaks that remarks entered in a text area can contain.
            cell.AddAttribute(47, "style", "white-space:pre-wrap");
            cell.AddContent(48, item.Remark);
            cell.CloseElement();
        }));
        columns.CloseComponent();

        columns.OpenComponent<RadzenDataGridColumn<DailyUtility>>(50);
        columns.AddComponentParameter(51, "CssClass", "center-grid-content");
        columns.AddComponentParameter(52, "HeaderCssClass", "center-grid-title");
        // Sorting and filtering use the Date property, while the cell template below displays
        // DateUI.
        columns.AddComponentParameter(53, "Property", "Date");
        columns.AddComponentParameter(54, "Title", "Date");
        // Defaults to newest first.
        columns.AddComponentParameter(55, "SortOrder", (SortOrder?)SortOrder.Descending);
        columns.AddComponentParameter(56, "Visible", ShowDateColumn);
        columns.AddAttribute(57, "Template", (RenderFragment<DailyUtility>)(item => cell =>
        {
            // The "{0:d}" format with the current culture shows only the short date pattern,
            // without any time.
            cell.AddContent(58, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
        }));
        columns.CloseComponent();
    }
}
