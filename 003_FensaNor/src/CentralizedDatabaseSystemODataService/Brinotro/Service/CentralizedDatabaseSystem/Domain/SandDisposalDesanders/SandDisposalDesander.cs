namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders
{
    /// <summary>
    /// A desander whose name the daily sand disposal entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class SandDisposalDesander
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
