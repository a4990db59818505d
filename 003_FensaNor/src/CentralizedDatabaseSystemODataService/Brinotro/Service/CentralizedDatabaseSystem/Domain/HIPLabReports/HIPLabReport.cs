namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports
{
    /// <summary>
    /// One revision of a HIP laboratory report (CentralizedDatabaseSystem OData service entity),
    /// whose mass flow the fiscal metering report of its date shows.
    /// </summary>
    public class HIPLabReport
    {
        public long Id { get; set; }

        public Microsoft.OData.Edm.Date Date { get; set; }

        public int Revision { get; set; }

        public bool IsLatest { get; set; }

        public decimal? MassFlow { get; set; }
    }
}
