/*
 * Authorized page code-behind: when LoadDataAsync runs, it copies the filter panel's common filter
 * into the data grid, and a filter change reloads the grid.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.MaximoWorkOrder;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize]
public partial class MaximoWorkOrder
{
    private MaximoWorkOrderDataGrid dataGrid = default!;
    private MaximoWorkOrderFilterPanel filterPanel = default!;

    private async Task LoadDataAsync(LoadDataArgs args)
    {
        dataGrid.CommonFilter = filterPanel.CommonFilter;
    }

    private async Task OnChangeAsync(Models.CommonFilter commonFilter)
    {
        // Only the grid is reloaded, and the commonFilter argument is never read.
        await Task.WhenAll([
            dataGrid.ReloadAsync()
        ]);
    }
}
