using System.Collections.ObjectModel;
using System.Globalization;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.VendorActivities;

/// <summary>
/// Grid of the daily vendor activities over the shared DailyDataGrid: vendor, title, remark, plan
/// for tomorrow and the date.
/// </summary>
public class VendorActivitiesDataGrid : ComponentBase
{
    [Parameter] public Collection<DailyVendorActivity> Data { get; set; }
    [Parameter] public EventCallback<Collection<DailyVendorActivity>> DataChanged { get; set; }
    [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
    [Parameter] public bool ShowRefreshButton { get; set; }
    [Parameter] public bool PagerAlwaysVisible { get; set; }
    [Parameter] public bool ShowDateColumn { get; set; }
    [Parameter] public DateTimeOffset? ReportDate { get; set; }

    public DailyDataGrid<DailyVendorActivity, VendorActivityDialog> DailyDataGrid { get; set; }

    /// <summary>
    /// The shared grid's filter; usable once the grid has rendered.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get => DailyDataGrid.CommonFilter;
        set => DailyDataGrid.CommonFilter = value;
    }

    public Task ReloadAsync() => DailyDataGrid.ReloadAsync(true);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<DailyDataGrid<DailyVendorActivity, VendorActivityDialog>>(4);
        builder.AddComponentParameter(5, "LoadData", LoadData);
        builder.AddComponentParameter(6, "OnItemsChanged", DataChanged);
        builder.AddComponentParameter(7, "ReportDate", ReportDate);
        builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(9, "Items", Data);
        builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyVendorActivity>>(this, value => Data = value));
        builder.AddComponentParameter(12, "Columns", (RenderFragment)(columns =>
        {
            AddColumn(columns, 0, "VendorName", "Vendor Name", "40px", true);
            AddColumn(columns, 1, "Title", "Title", "60px", false);
            AddColumn(columns, 2, "Remark", "Remark", "100px", false, true);
            AddColumn(columns, 3, "PlanForTomorrow", "Plan For Tomorrow", "100px", false, true);
            columns.OpenRegion(100);
            columns.OpenComponent<RadzenDataGridColumn<DailyVendorActivity>>(0);
            columns.AddComponentParameter(1, "CssClass", "center-grid-content");
            columns.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
            columns.AddComponentParameter(3, "Property", "Date");
            columns.AddComponentParameter(4, "Title", "Date");
            columns.AddComponentParameter(5, "Width", "30px");
            // Newest first by default, even when the column is hidden.
            columns.AddComponentParameter(6, "SortOrder", (SortOrder?)SortOrder.Descending);
            columns.AddComponentParameter(7, "Visible", ShowDateColumn);
            columns.AddComponentParameter(8, "Template", (RenderFragment<DailyVendorActivity>)(dataItem => content =>
                content.AddContent(9, string.Format(CultureInfo.CurrentCulture, "{0:d}", dataItem.DateUI))));
            columns.CloseComponent();
            columns.CloseRegion();
        }));
        builder.AddComponentReferenceCapture(13, value => DailyDataGrid = (DailyDataGrid<DailyVendorActivity, VendorActivityDialog>)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width, bool frozen, bool preWrap = false)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenDataGridColumn<DailyVendorActivity>>(0);
        builder.AddComponentParameter(1, "CssClass", "center-grid-content");
        builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(3, "Property", property);
        builder.AddComponentParameter(4, "Title", title);
        builder.AddComponentParameter(5, "Width", width);
        builder.AddComponentParameter(6, "Frozen", frozen);
        if (preWrap)
        {
            // Keeps the line breaks typed into the multi-line text box.
            builder.AddComponentParameter(7, "Template", (RenderFragment<DailyVendorActivity>)(dataItem => content =>
            {
                content.OpenElement(8, "span");
                content.AddAttribute(9, "style", "white-space:pre-wrap");
                content.AddContent(10, typeof(DailyVendorActivity).GetProperty(property).GetValue(dataItem));
                content.CloseElement();
            }));
        }

        builder.CloseComponent();
        builder.CloseRegion();
    }
}
