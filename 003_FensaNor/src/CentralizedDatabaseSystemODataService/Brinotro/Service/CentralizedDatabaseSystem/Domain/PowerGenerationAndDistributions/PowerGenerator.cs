namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions
{
    /// <summary>
    /// A power generator whose name the daily power generation entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class PowerGenerator
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
