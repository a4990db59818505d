namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions
{
    /// <summary>
    /// A day's power generation and distribution record (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyPowerGenerationAndDistribution
    {
        public Guid Id { get; set; }
    }
}
