namespace CentralizedDatabaseSystemODataService.Brinotro.Core.Domain.AuditTrails
{
    /// <summary>
    /// One change the backend recorded to a row of a table (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class AuditTrail
    {
        public long Id { get; set; }
        public string TableName { get; set; }
        public string PrimaryKey { get; set; }
        public Action Action { get; set; }
        public string UserName { get; set; }
        public DateTimeOffset DateTime { get; set; }
        public string OldValues { get; set; }
        public string NewValues { get; set; }
    }
}
