namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports
{
    /// <summary>
    /// A daily production operations report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyProductionOperationsReport
    {
        public long Id { get; set; }
    }
}
