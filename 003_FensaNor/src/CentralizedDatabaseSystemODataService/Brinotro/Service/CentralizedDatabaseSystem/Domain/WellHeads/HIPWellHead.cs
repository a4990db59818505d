namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads
{
    /// <summary>
    /// A HIP well head whose name the daily parameters suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class HIPWellHead
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
