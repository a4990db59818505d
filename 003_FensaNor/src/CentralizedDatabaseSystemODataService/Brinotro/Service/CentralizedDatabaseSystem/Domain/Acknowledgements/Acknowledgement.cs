namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements
{
    /// <summary>
    /// Who acknowledged (or rejected) an event, when, and why (CentralizedDatabaseSystem OData service complex type).
    /// </summary>
    public class Acknowledgement
    {
        public string AcknowledgedBy { get; set; }
        public string AcknowledgedByEmail { get; set; }
        public DateTimeOffset AcknowledgeDateTime { get; set; }
        public string Position { get; set; }
        public string Remark { get; set; }
    }
}
