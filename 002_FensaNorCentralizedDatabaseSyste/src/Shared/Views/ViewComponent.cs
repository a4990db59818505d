/*
 * Draws one stored view as rows of columns, deserializing each column's JSON into a chart, grid or
 * date filter description. Rendering takes two passes. The first pass creates the date filter
 * components and records them in dateFilters through reference captures. OnAfterRender then sets
 * ready and renders again, so charts and grids can be handed the filter they name, which
 * DateFilterOf resolves.
 */
using System.Text.Json;
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Charts;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ViewODataService.Brinotro.Service.View.Domain.Views;
using Column = ViewODataService.Brinotro.Service.View.Domain.Views.Column;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// Draws one stored view: its rows by Sequence, each row's columns side by side (WidthGridSize of
/// 12), each column a card holding its chart (ChartJsComponent), grid (DataGridComponent) or date
/// filter. Charts and grids name the date filter they follow by DateFilterId; "GlobalDateFilter"
/// is the top menu's. They are drawn from the second render on, once the view's own date filters
/// exist.
/// </summary>
public class ViewComponent : ComponentBase
{
    [Inject] private IGlobalDataSource GlobalDataSource { get; set; } = default!;

    [Parameter] public View View { get; set; } = default!;

    [Parameter] public bool ShowColumnFilter { get; set; }

    /// <summary>
    /// Keyed by the date filter's Id, or an empty string when it has none; filled only by reference
    /// captures during rendering.
    /// </summary>
    private readonly Dictionary<string, IDateFilterComponent> dateFilters = new();

    /// <summary>
    /// Stays false through the first render, so charts and grids appear only after the date filters
    /// drawn in that render have been captured.
    /// </summary>
    private bool ready;

    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            ready = true;
            StateHasChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "view px-2");
        // Rows follow Sequence and are keyed by Id, so a reordered row keeps its components and
        // their state.
        foreach (var row in View.Rows.OrderBy(x => x.Sequence))
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row py-2");
            builder.SetKey(row.Id);
            foreach (var column in row.Columns.OrderBy(x => x.Sequence))
            {
                // Each column is its own region, so BuildColumn reuses the same sequence numbers
                // for every column.
                builder.OpenRegion(4);
                BuildColumn(builder, column);
                builder.CloseRegion();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void BuildColumn(RenderTreeBuilder builder, Column column)
    {
        // A missing or unknown ComponentType gives a bare ColumnComponent: the card is drawn with
        // its title but an empty body.
        var component = column.ComponentType switch
        {
            "Chart" => Deserialize<Chart>(column),
            "Grid" => Deserialize<Grid>(column),
            "DateFilter" => (Domain.Views.ColumnComponent)Deserialize<DateFilter>(column),
            _ => new Domain.Views.ColumnComponent(),
        };
        builder.OpenElement(0, "div");
        // WidthGridSize counts twelfths of the row, so 6 gives col-md-6, half the width; with no
        // size, the column takes an equal share through col.
        builder.AddAttribute(1, "class", component.WidthGridSize is int width ? $"col-md-{width}" : "col");
        builder.SetKey(column.Id);
        builder.OpenComponent<Card>(2);
        builder.AddComponentParameter(3, "Bordered", !component.IsSimpleCard);
        builder.AddAttribute(4, "TitleTemplate", (RenderFragment)(title =>
        {
            title.OpenElement(0, "i");
            title.AddAttribute(1, "class", column.Icon);
            title.CloseElement();
            title.AddContent(2, " " + column.Title);
        }));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(body =>
        {
            switch (component)
            {
                // Needs a resolved type and at least one series; otherwise the card body stays
                // empty.
                case Chart chart when ready && chart.ActualType != null && chart.ChartSeries.Count > 0:
                    body.OpenComponent<ChartJsComponent>(0);
                    body.AddComponentParameter(1, "TType", chart.ActualType);
                    body.AddComponentParameter(2, "Chart", chart);
                    body.AddComponentParameter(3, "ChartSeries", chart.ChartSeries);
                    body.AddComponentParameter(4, "AxisTitle", chart.AxisTitle);
                    body.AddComponentParameter(5, "FormatString", chart.FormatString);
                    body.AddComponentParameter(6, "WellNameFilter", chart.WellName);
                    body.AddComponentParameter(7, "DateFilter", DateFilterOf(chart.DateFilterId));
                    body.AddComponentParameter(8, "Column", column);
                    body.CloseComponent();
                    break;
                case Grid grid when ready && grid.ActualType != null:
                    body.OpenComponent<DataGridComponent>(9);
                    // DataGridComponent takes the type as a name and resolves it again with
                    // Type.GetType.
                    body.AddComponentParameter(10, "TType", grid.ActualType.AssemblyQualifiedName);
                    body.AddComponentParameter(11, "GridColumns", grid.GridColumns);
                    body.AddComponentParameter(12, "WellNameFilter", grid.WellName);
                    body.AddComponentParameter(13, "DateFilter", DateFilterOf(grid.DateFilterId));
                    body.AddComponentParameter(14, "AllowFiltering", ShowColumnFilter);
                    body.AddComponentParameter(15, "Style", grid.Style);
                    body.CloseComponent();
                    break;
                case DateFilter dateFilter:
                    body.OpenComponent<SingleDateRangeFilterComponent>(16);
                    // The capture runs after this render, which is why charts and grids wait for
                    // ready. A second filter with the same Id replaces the first one in the
                    // dictionary.
                    body.AddComponentReferenceCapture(17, filter => dateFilters[dateFilter.Id ?? string.Empty] = (IDateFilterComponent)filter);
                    body.CloseComponent();
                    break;
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// A null or unknown id gives null, so the chart or grid receives no date filter.
    /// </summary>
    private IDateFilterComponent DateFilterOf(string id) => id == "GlobalDateFilter"
        ? GlobalDataSource.GlobalDateFilter
        : id != null ? dateFilters.GetValueOrDefault(id) : null;

    /// <summary>
    /// Empty JSON, or JSON that is the literal null, gives a new T with default settings.
    /// </summary>
    private static T Deserialize<T>(Column column) where T : new()
        => string.IsNullOrEmpty(column.ColumnComponent) ? new T() : JsonSerializer.Deserialize<T>(column.ColumnComponent) ?? new T();
}
