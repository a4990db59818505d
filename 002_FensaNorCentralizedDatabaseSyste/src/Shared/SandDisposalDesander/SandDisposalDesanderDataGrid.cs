using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.SandDisposalDesander;

/// <summary>
/// Grid of the daily sand disposals via the desanders over the shared DailyDataGrid: the desander,
/// its status, the drums and sand disposed, the notes and the date.
/// </summary>
public class SandDisposalDesanderDataGrid : DailyRecordDataGrid<DailySandDisposalDesander, SandDisposalDesanderDialog>
{
    protected override void AddColumns(RenderTreeBuilder columns)
    {
        AddColumn(columns, 0, "SandDisposalDesanderName", "Name", "40px", true);
        AddColumn(columns, 1, "Status", "Status", "40px", false);
        AddColumn(columns, 2, "StatusRemark", "Status Remark", "100px", false, true);
        AddColumn(columns, 3, "DrumCollectedNumber", "No. of Drum Collected", "40px", false);
        AddColumn(columns, 4, "AccumulatedSandDisposed", "Accumulated Sand Disposed", "40px", false);
        AddColumn(columns, 5, "HighestMercuryReading", "Highest Mercury Reading", "40px", false);
        AddColumn(columns, 6, "Notes", "Notes", "100px", false, true);
    }
}
