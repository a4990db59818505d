/*
 * Base for daily record page grids. A subclass supplies its own columns through AddColumns, and
 * this component renders the shared DailyDataGrid with those columns followed by a date column,
 * passing its parameters straight through. The grid instance is captured into DailyDataGrid during
 * rendering, so CommonFilter and ReloadAsync reach it only after the first render. Row changes
 * from the grid replace Data here through ItemsChanged, while the parent hears of them through
 * DataChanged, which is wired to the grid's OnItemsChanged.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// A daily record page's grid over the shared DailyDataGrid: the record's own columns (AddColumns)
/// and the date, newest first.
/// </summary>
public abstract class DailyRecordDataGrid<TItem, TDialog> : ComponentBase
    where TItem : class, IExtras, IDaily, new()
    where TDialog : ComponentBase, IDailyDialog<TItem>
{
    /// <summary>
    /// Rows shown by the grid; replaced here whenever the grid raises ItemsChanged.
    /// </summary>
    [Parameter] public Collection<TItem> Data { get; set; }
    /// <summary>
    /// Handed to the grid as OnItemsChanged; this component never raises it itself.
    /// </summary>
    [Parameter] public EventCallback<Collection<TItem>> DataChanged { get; set; }
    [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
    [Parameter] public bool ShowRefreshButton { get; set; }
    [Parameter] public bool PagerAlwaysVisible { get; set; }
    [Parameter] public bool ShowDateColumn { get; set; }
    [Parameter] public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Set by the reference capture in BuildRenderTree, and null until the grid has first rendered.
    /// </summary>
    public DailyDataGrid<TItem, TDialog> DailyDataGrid { get; set; }

    /// <summary>
    /// The shared grid's filter; usable once the grid has rendered.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get => DailyDataGrid.CommonFilter;
        set => DailyDataGrid.CommonFilter = value;
    }

    /// <summary>
    /// Like CommonFilter, this needs the grid to have rendered, or DailyDataGrid is still null.
    /// </summary>
    public Task ReloadAsync() => DailyDataGrid.ReloadAsync(true);

    /// <summary>
    /// Whether the rows can be grouped by a dragged column header.
    /// </summary>
    protected virtual bool Grouping => false;

    /// <summary>
    /// The record's own columns, before the date column; each with AddColumn.
    /// </summary>
    protected abstract void AddColumns(RenderTreeBuilder columns);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<DailyDataGrid<TItem, TDialog>>(4);
        builder.AddComponentParameter(5, "LoadData", LoadData);
        builder.AddComponentParameter(6, "OnItemsChanged", DataChanged);
        builder.AddComponentParameter(7, "ReportDate", ReportDate);
        builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(9, "Items", Data);
        // Keeps Data in step with the grid's own edits, so a re-render does not hand the grid a
        // stale collection.
        builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<TItem>>(this, value => Data = value));
        builder.AddComponentParameter(11, "AllowGrouping", Grouping);
        // The subclass's columns come first and the date column after them, so the date is always
        // the last column.
        builder.AddComponentParameter(12, "Columns", (RenderFragment)(columns =>
        {
            AddColumns(columns);
            // A region of its own at sequence 100 keeps the date column's sequence numbers apart
            // from those inside the subclass's AddColumn regions.
            columns.OpenRegion(100);
            columns.OpenComponent<RadzenDataGridColumn<TItem>>(0);
            columns.AddComponentParameter(1, "CssClass", "center-grid-content");
            columns.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
            columns.AddComponentParameter(3, "Property", "Date");
            columns.AddComponentParameter(4, "Title", "Date");
            columns.AddComponentParameter(5, "Width", "30px");
            // Newest first by default, even when the column is hidden.
            columns.AddComponentParameter(6, "SortOrder", (SortOrder?)SortOrder.Descending);
            columns.AddComponentParameter(7, "Visible", ShowDateColumn);
            // Shows DateUI, not the Date property the column sorts on, as a short date in the
            // current culture with no time part.
            columns.AddComponentParameter(8, "Template", (RenderFragment<TItem>)(dataItem => content =>
                content.AddContent(9, string.Format(CultureInfo.CurrentCulture, "{0:d}", dataItem.DateUI))));
            columns.CloseComponent();
            columns.CloseRegion();
        }));
        builder.AddComponentReferenceCapture(13, value => DailyDataGrid = (DailyDataGrid<TItem, TDialog>)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Adds one centred column bound to property. Each column needs its own constant sequence
    /// within AddColumns so the renderer can match columns between renders. Frozen pins the column
    /// while the grid scrolls sideways.
    /// </summary>
    protected static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width, bool frozen, bool preWrap = false)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenDataGridColumn<TItem>>(0);
        builder.AddComponentParameter(1, "CssClass", "center-grid-content");
        builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(3, "Property", property);
        builder.AddComponentParameter(4, "Title", title);
        builder.AddComponentParameter(5, "Width", width);
        builder.AddComponentParameter(6, "Frozen", frozen);
        // Without preWrap the column keeps Radzen's default cell for Property.
        if (preWrap)
        {
            // Keeps the line breaks typed into the multi-line text box.
            builder.AddComponentParameter(7, "Template", (RenderFragment<TItem>)(dataItem => content =>
            {
                content.OpenElement(8, "span");
                content.AddAttribute(9, "style", "white-space:pre-wrap");
                // The value is looked up by reflection, so with preWrap the property must be a
                // public property of TItem by that exact name, not a dotted path.
                content.AddContent(10, typeof(TItem).GetProperty(property).GetValue(dataItem));
                content.CloseElement();
            }));
        }

        builder.CloseComponent();
        builder.CloseRegion();
    }
}
