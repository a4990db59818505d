namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems
{
    /// <summary>
    /// A well stream cooler whose name the daily entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class WellStreamCooler
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
