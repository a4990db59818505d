namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports
{
    /// <summary>
    /// A PE report that well production calculations belong to (CentralizedDatabaseSystem OData
    /// service entity); only its key is used so far.
    /// </summary>
    public class PEReport
    {
        public long Id { get; set; }
    }
}
