namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads
{
    /// <summary>
    /// A LWP well head whose name the daily parameters suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class LWPWellHead
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
