namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries
{
    /// <summary>
    /// A day's FPSO Helang OIM summary, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyFPSOHelangSummary
    {
        public long Id { get; set; }
    }
}
