using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.LWPActivities;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.LWPActivity;

/// <summary>
/// Grid of the daily Layang wellhead platform activities over the shared DailyDataGrid: the remark
/// and the date.
/// </summary>
public class LWPActivityDataGrid : DailyRecordDataGrid<DailyLWPActivity, LWPActivityDialog>
{
    protected override void AddColumns(RenderTreeBuilder columns)
    {
        AddColumn(columns, 0, "Remark", "Remark", "100px", false, true);
    }
}
