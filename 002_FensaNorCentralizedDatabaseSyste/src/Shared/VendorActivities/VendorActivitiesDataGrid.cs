using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.VendorActivities;

/// <summary>
/// Grid of the daily vendor activities over the shared DailyDataGrid: vendor, title, remark, plan
/// for tomorrow and the date.
/// </summary>
public class VendorActivitiesDataGrid : DailyRecordDataGrid<DailyVendorActivity, VendorActivityDialog>
{
    protected override void AddColumns(RenderTreeBuilder columns)
    {
        AddColumn(columns, 0, "VendorName", "Vendor Name", "40px", true);
        AddColumn(columns, 1, "Title", "Title", "60px", false);
        AddColumn(columns, 2, "Remark", "Remark", "100px", false, true);
        AddColumn(columns, 3, "PlanForTomorrow", "Plan For Tomorrow", "100px", false, true);
    }
}
