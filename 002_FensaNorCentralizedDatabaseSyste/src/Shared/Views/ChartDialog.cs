/*
 * Edits a Chart object kept as JSON in Column.ColumnComponent. OnInitialized links the column to
 * its view, loads the record type names from ViewService, and deserializes any existing JSON into
 * item. Row, title and icon are written to Column as they change. The chart settings, including
 * the series that ChartSeriesDataGrid edits on the same item, reach Column only when Save
 * serializes item.
 */
using System.Text.Json;
using FensaNor.CentralizedDatabaseSystem.Domain.Charts;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using ViewODataService.Brinotro.Service.View.Domain.Views;
using Column = ViewODataService.Brinotro.Service.View.Domain.Views.Column;
using Row = ViewODataService.Brinotro.Service.View.Domain.Views.Row;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// Sets up a "Chart" column of a view, as GridDialog does for grids: its row, title, icon, the
/// record type, date filter and look, and its series (ChartSeriesDataGrid). Save writes the chart
/// as JSON into Column.ColumnComponent and closes with true. MenuAction 3 only shows it.
/// </summary>
public class ChartDialog : ComponentBase
{
    [Inject] private IViewService ViewService { get; set; } = default!;

    [Inject] private DialogService DialogService { get; set; } = default!;

    [Parameter] public View View { get; set; } = default!;

    [Parameter] public Column Column { get; set; } = default!;

    [Parameter] public int MenuAction { get; set; }

    /// <summary>
    /// Stays an empty Chart when the column has no JSON yet or its JSON deserializes to null.
    /// </summary>
    private Chart item = new();

    private IEnumerable<string> types = [];

    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void OnInitialized()
    {
        Column.ViewName = View.Name;
        Column.View = View;
        // The type mapping's keys are the record type names offered both here and to the series
        // grid.
        types = ViewService.GetTypeMapping().Keys.ToList();
        if (!string.IsNullOrEmpty(Column.ColumnComponent))
        {
            // The null-coalescing fallback keeps the empty default when the stored text is the
            // JSON literal null.
            item = JsonSerializer.Deserialize<Chart>(Column.ColumnComponent) ?? item;
        }
    }

    private void OnRowChanged(Row row)
    {
        Column.Row = row;
        Column.RowId = row?.Id ?? 0;
        // A column placed in a row with three columns gets Sequence 3, after those columns. A
        // cleared row sets RowId and Sequence to 0.
        Column.Sequence = row?.Columns.Count ?? 0;
    }

    private void Save()
    {
        Column.ColumnComponent = JsonSerializer.Serialize(item);
        DialogService.Close(true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The current row is found by matching RowId. With no match, the choice starts empty.
        DialogFields.Choice(builder, 0, "Row", View.Rows.FirstOrDefault(x => x.Id == Column.RowId), OnRowChanged, View.Rows, isViewing, nameof(Row.Sequence));
        DialogFields.Text(builder, 1, "Title", Column.Title, value => Column.Title = value, isViewing);
        DialogFields.Text(builder, 2, "Icon", Column.Icon, value => Column.Icon = value, isViewing);
        // Changing the type triggers a re-render, so the series grid, which receives item, updates
        // along with the rest of the form.
        DialogFields.Choice(builder, 3, "Type", item.Type, value => { item.Type = value; StateHasChanged(); }, types, isViewing);
        DialogFields.Text(builder, 4, "Date Filter", item.DateFilterId, value => item.DateFilterId = value, isViewing);
        DialogFields.Number(builder, 5, "Width Size", item.WidthGridSize, value => item.WidthGridSize = value, isViewing);
        DialogFields.Check(builder, 6, "Simple Card", item.IsSimpleCard, value => item.IsSimpleCard = value, isViewing);
        DialogFields.Text(builder, 7, "Axis Title", item.AxisTitle, value => item.AxisTitle = value, isViewing);
        DialogFields.Text(builder, 8, "Style", item.Style, value => item.Style = value, isViewing);
        DialogFields.Check(builder, 9, "Show Legend", item.ShowLegend, value => item.ShowLegend = value, isViewing);
        builder.OpenComponent<ChartSeriesDataGrid>(10);
        builder.AddComponentParameter(11, "Chart", item);
        builder.AddComponentParameter(12, "Types", types);
        builder.CloseComponent();
        // Save serializes and closes with true. Cancel closes with false and leaves
        // ColumnComponent untouched.
        DialogFields.Buttons(builder, 13, this, Save, () => DialogService.Close(false), isViewing);
    }
}
