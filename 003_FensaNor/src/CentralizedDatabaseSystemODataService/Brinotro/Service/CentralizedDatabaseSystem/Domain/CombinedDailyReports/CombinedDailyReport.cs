namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports
{
    /// <summary>
    /// A combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class CombinedDailyReport
    {
        public long Id { get; set; }

        public CombinedDailyReportStatus Status { get; set; }
    }

    public enum CombinedDailyReportStatus
    {
        Pending = 0,
        Rejected = 1,
        Approved = 2,
        Closed = 3,
    }
}
