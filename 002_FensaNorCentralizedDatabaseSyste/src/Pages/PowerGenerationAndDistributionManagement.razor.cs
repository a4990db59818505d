/*
 * Authorized page code-behind that copies the filter panel's common filter into the data grid
 * whenever LoadDataAsync runs, and reloads the grid when OnChangeAsync is called.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.PowerGenerationAndDistributionManagement;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize]
public partial class PowerGenerationAndDistributionManagement
{
    private PowerGenerationAndDistributionManagementDataGrid dataGrid = default!;
    private PowerGenerationAndDistributionManagementFilterPanel filterPanel = default!;

    private async Task LoadDataAsync(LoadDataArgs args)
    {
        dataGrid.CommonFilter = filterPanel.CommonFilter;
    }

    private async Task OnChangeAsync(Models.CommonFilter commonFilter)
    {
        // The filter passed in is ignored; the grid receives the panel's filter only through the
        // assignment in LoadDataAsync.
        await dataGrid.ReloadAsync();
    }

}
