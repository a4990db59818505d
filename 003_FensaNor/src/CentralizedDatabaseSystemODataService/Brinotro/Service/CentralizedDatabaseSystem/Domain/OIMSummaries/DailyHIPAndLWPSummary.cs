namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries
{
    /// <summary>
    /// A day's HIP and LWP OIM summary, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyHIPAndLWPSummary
    {
        public long Id { get; set; }
    }
}
