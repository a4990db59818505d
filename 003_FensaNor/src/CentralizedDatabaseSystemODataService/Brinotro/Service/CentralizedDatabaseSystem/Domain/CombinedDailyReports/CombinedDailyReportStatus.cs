namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports
{
    /// <summary>
    /// Where a combined daily report stands in its approval.
    /// </summary>
    public enum CombinedDailyReportStatus
    {
        Pending,
        Rejected,
        Approved,
    }
}
