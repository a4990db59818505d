/*
 * Edits the grid configuration stored in one view column through a stepped Blazor dialog. On
 * initialization it links the column to its view, collects the keys of the view service's type
 * mapping, restores any grid previously saved as JSON in the column, and gathers the distinct date
 * filter IDs plus "GlobalDateFilter". Submitting advances the step counter until it reaches 2,
 * then serializes the grid back into the column and closes with true; cancelling closes with
 * false.
 */
using AntDesign;
using Append.Blazor.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Radzen;
using System.Text.Json;
using ViewODataService.Brinotro.Service.View.Domain.Views;
using Row = ViewODataService.Brinotro.Service.View.Domain.Views.Row;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public partial class GridDialog : ComponentBase
{
    private IEnumerable<string> types;
    private Steps steps;
    private string[] dateFiltersId;

    [Parameter]
    public View View { get; set; }

    [Parameter]
    public Column Column { get; set; }

    public Grid Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; }

    [Inject] private IServiceProvider ServiceProvider { get; set; } = default!;

    [Inject] private IViewService ViewService { get; set; } = default!;
    [Inject] private DialogService DialogService { get; set; } = default!;

    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    private int current { get; set; } = 0;

    private string[] WellNames = new[]
    {
        "HL-1ST1","HL-2","HL-3","HL-4","HL-5","HL-6","HL-7","HL-8","HL-9","HL-10","HL-11ST1","HL-12","HL-13ST2","HM-1","HM-2","HM-3","HM-4","HM-5","HM-6","LA-1","LA-2RD","LA-3","LA-4ST1","BU-1ST1","BU-2","BU-3"
    };

    protected override Task OnInitializedAsync()
    {
        Column.ViewName = View.Name;
        Column.View = View;
        types = ViewService.GetTypeMapping().Select(x => x.Key).ToHashSet();
        Item = new Grid()
        {
            GridColumns = new System.Collections.ObjectModel.Collection<GridColumn>()
        };
        if (!string.IsNullOrEmpty(Column.ColumnComponent))
        {
            // An empty or null ColumnComponent keeps the fresh grid with an empty column
            // collection, and JSON that deserializes to null falls back to it as well.
            Item = JsonSerializer.Deserialize<Grid>(Column.ColumnComponent) ?? Item;
        }

        var dateFilterIds = View.Rows
            .SelectMany(x => x.Columns)
            .Where(x => x.ComponentType == "DateFilter")
            .Select(x => JsonSerializer.Deserialize<DateFilter>(x.ColumnComponent)!.Id)
            .ToList();
        dateFilterIds.Add("GlobalDateFilter");
        // Distinct keeps one "GlobalDateFilter" even when a view filter already uses that ID.
        dateFiltersId = dateFilterIds.Distinct().ToArray();
        return Task.CompletedTask;
    }

    protected Task SubmitAsync(Grid arg)
    {
        // With current at 0, the first two submits only advance the step, and the third saves and
        // closes.
        if (current < 2)
        {
            MovePage(1);
            return Task.CompletedTask;
        }

        // Item is what gets saved; the arg parameter is not read.
        Column.ColumnComponent = JsonSerializer.Serialize(Item);
        DialogService.Close(true);
        return Task.CompletedTask;
    }

    void Cancel()
    {
        DialogService.Close(false);
    }

    void OnChange(object value)
    {
        var rowSelected = value as Row;
        Column.RowId = rowSelected.Id;
        Column.Row = rowSelected;
        // Sequence takes the row's current column count, so a row holding 3 columns gives 3.
        Column.Sequence = rowSelected.Columns.Count;
    }

    void MovePage(int i)
    {
        // current changes only here, and SubmitAsync always passes 1.
        current += i;
    }

}
