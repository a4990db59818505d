namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports
{
    public enum CombinedDailyReportStatus
    {
        Pending,
        Rejected,
        Approved,
        Closed,
    }
}
