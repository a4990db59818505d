namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems
{
    /// <summary>
    /// A glycol regeneration train whose name the daily entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class GlycolTrain
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
