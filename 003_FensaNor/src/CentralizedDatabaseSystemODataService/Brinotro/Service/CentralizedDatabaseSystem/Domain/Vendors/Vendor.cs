namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors
{
    /// <summary>
    /// A vendor whose name the daily vendor activities suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class Vendor
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
