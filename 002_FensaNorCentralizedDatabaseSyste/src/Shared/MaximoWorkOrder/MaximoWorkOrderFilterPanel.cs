namespace FensaNor.CentralizedDatabaseSystem.Shared.MaximoWorkOrder;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MaximoWorkOrders;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// Filter card for the Maximo work order list, searched by work order type.
/// </summary>
public class MaximoWorkOrderFilterPanel : DailyFilterPanel<DailyMaximoWorkOrder>
{
    protected override string Placeholder => "Search Work Order Types";

    protected override string TextProperty => "WorkOrderTypeName";
}
