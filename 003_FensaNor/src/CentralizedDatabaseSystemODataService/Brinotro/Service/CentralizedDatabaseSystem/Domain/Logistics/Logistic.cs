namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Logistics
{
    /// <summary>
    /// A logistic (vessel, flight ...) whose name the daily logistic entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class Logistic
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
