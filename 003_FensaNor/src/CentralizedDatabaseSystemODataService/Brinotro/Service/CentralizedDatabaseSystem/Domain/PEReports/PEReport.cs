namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports
{
    /// <summary>
    /// A PE report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class PEReport
    {
        public long Id { get; set; }
    }
}
