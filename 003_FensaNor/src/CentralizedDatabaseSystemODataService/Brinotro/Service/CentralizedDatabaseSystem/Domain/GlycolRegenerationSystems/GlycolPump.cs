namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems
{
    /// <summary>
    /// A glycol pump whose name the daily entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class GlycolPump
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
