using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.PowerGenerationAndDistributionManagement;

/// <summary>
/// Grid of the daily power generator entries over the shared DailyDataGrid: generator, status,
/// remark and the date; the rows can be grouped (by generator or status).
/// </summary>
public class PowerGenerationAndDistributionManagementDataGrid : DailyRecordDataGrid<DailyPowerGenerationAndDistribution, PowerGenerationAndDistributionManagementDialog>
{
    [Parameter] public bool AllowGrouping { get; set; }

    protected override bool Grouping => AllowGrouping;

    protected override void AddColumns(RenderTreeBuilder columns)
    {
        AddColumn(columns, 0, "PowerGeneratorName", "Power Generator Name", "40px", true);
        AddColumn(columns, 1, "Status", "Status", "40px", false);
        AddColumn(columns, 2, "Remark", "Remark", "100px", false, true);
    }
}
