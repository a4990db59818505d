namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities
{
    /// <summary>
    /// A day's water tank record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyWaterTank
    {
        public long Id { get; set; }
    }
}
