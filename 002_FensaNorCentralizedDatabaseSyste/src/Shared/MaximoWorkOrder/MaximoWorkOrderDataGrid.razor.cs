/*
 * Renders a row/column div wrapper holding a generic daily grid for Maximo work-order rows, and
 * defines that grid's columns in code. The component's parameters go straight to the inner grid:
 * Data goes in as Items, LoadData is forwarded, and the grid's OnItemsChanged raises DataChanged.
 * The inner grid instance is captured by reference, and CommonFilter and ReloadAsync delegate to
 * it. Both therefore work only after the first render has set DailyDataGrid.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MaximoWorkOrders;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;

namespace FensaNor.CentralizedDatabaseSystem.Shared.MaximoWorkOrder;

public class MaximoWorkOrderDataGrid : ComponentBase
{
    [Parameter]
    public Collection<DailyMaximoWorkOrder> Data { get; set; }

    [Parameter]
    public EventCallback<Collection<DailyMaximoWorkOrder>> DataChanged { get; set; }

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
    /// Has no backing field of its own; reads and writes go to the captured inner grid, so
    /// DailyDataGrid must already be assigned.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get => DailyDataGrid.CommonFilter;
        set => DailyDataGrid.CommonFilter = value;
    }

    public DailyDataGrid<DailyMaximoWorkOrder, MaximoWorkOrderDialog> DailyDataGrid { get; set; }

    /// <summary>
    /// Delegates to the captured grid, which the reference capture in BuildRenderTree sets on first
    /// render.
    /// </summary>
    public Task ReloadAsync() => DailyDataGrid.ReloadAsync(true);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");

        builder.OpenComponent<DailyDataGrid<DailyMaximoWorkOrder, MaximoWorkOrderDialog>>(4);
        builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
        builder.AddComponentParameter(6, "OnItemsChanged", EventCallback.Factory.Create<Collection<DailyMaximoWorkOrder>>(this, DataChanged));
        builder.AddComponentParameter(7, "ReportDate", ReportDate);
        builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(9, "Items", Data);
        // Only updates the local Data so the next render passes the grid's latest collection back
        // as Items; notifying the parent happens through OnItemsChanged above.
        builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyMaximoWorkOrder>>(this, value => { Data = value; }));
        builder.AddAttribute(11, "Columns", (RenderFragment)BuildColumns);
        // Stores the live inner grid instance each time it is created; ReloadAsync and
        // CommonFilter depend on this assignment.
        builder.AddComponentReferenceCapture(88, value => DailyDataGrid = (DailyDataGrid<DailyMaximoWorkOrder, MaximoWorkOrderDialog>)value);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        // Each count column uses seven sequence numbers (sequence to sequence+6), so starts step
        // by 8: Total at 60 uses 60 to 66, and the Remark column starts at 68 without overlap.
        AddCountColumn(builder, 12, "Period", "Period", "150px");
        AddCountColumn(builder, 20, "WorkOrderTypeName", "Name", "150px");
        AddCountColumn(builder, 28, "PM", "PM", "80px");
        AddCountColumn(builder, 36, "CM", "CM", "80px");
        AddCountColumn(builder, 44, "CB", "CB", "80px");
        AddCountColumn(builder, 52, "MO", "MO", "80px");
        AddCountColumn(builder, 60, "Total", "Total", "100px");

        builder.OpenComponent<RadzenDataGridColumn<DailyMaximoWorkOrder>>(68);
        builder.AddComponentParameter(69, "CssClass", "center-grid-content");
        builder.AddComponentParameter(70, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(71, "Property", "Remark");
        builder.AddComponentParameter(72, "Title", "Remark");
        builder.AddComponentParameter(73, "Width", "150px");
        // The template wraps the remark in a span with pre-wrap, so line breaks and repeated
        // spaces in the text are kept on screen.
        builder.AddAttribute(74, "Template", (RenderFragment<DailyMaximoWorkOrder>)(item => remarkBuilder =>
        {
            remarkBuilder.OpenElement(75, "span");
            remarkBuilder.AddAttribute(76, "style", "white-space:pre-wrap");
            remarkBuilder.AddContent(77, item.Remark);
            remarkBuilder.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<RadzenDataGridColumn<DailyMaximoWorkOrder>>(79);
        builder.AddComponentParameter(80, "CssClass", "center-grid-content");
        builder.AddComponentParameter(81, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(82, "Property", "Date");
        builder.AddComponentParameter(83, "Title", "Date");
        // The grid opens sorted newest first on this column; the sort order is set even when
        // ShowDateColumn hides it.
        builder.AddComponentParameter(84, "SortOrder", (SortOrder?)SortOrder.Descending);
        builder.AddComponentParameter(85, "Visible", ShowDateColumn);
        builder.AddAttribute(86, "Template", (RenderFragment<DailyMaximoWorkOrder>)(item => dateBuilder =>
        {
            // Shows DateUI in the current culture's short-date pattern, while the column's
            // Property "Date" is what binds it for sorting.
            dateBuilder.AddContent(87, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Count columns set Filterable to false, unlike the Remark and Date columns, which keep the
    /// grid's default filtering.
    /// </summary>
    private static void AddCountColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width)
    {
        builder.OpenComponent<RadzenDataGridColumn<DailyMaximoWorkOrder>>(sequence);
        builder.AddComponentParameter(sequence + 1, "CssClass", "center-grid-content");
        builder.AddComponentParameter(sequence + 2, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(sequence + 3, "Property", property);
        builder.AddComponentParameter(sequence + 4, "Filterable", false);
        builder.AddComponentParameter(sequence + 5, "Title", title);
        builder.AddComponentParameter(sequence + 6, "Width", width);
        builder.CloseComponent();
    }
}
