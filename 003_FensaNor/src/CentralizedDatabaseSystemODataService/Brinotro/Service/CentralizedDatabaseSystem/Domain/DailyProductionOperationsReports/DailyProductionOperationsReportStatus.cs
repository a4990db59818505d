/*
 * The states a report's Status can hold: Pending is 0 and Closed is 4.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports
{
    public enum DailyProductionOperationsReportStatus
    {
        Pending,
        Rejected,
        Approved,
        Completed,
        Closed,
    }
}
