namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports
{
    /// <summary>
    /// One approval of a daily production operations report and the file generated for it
    /// (CentralizedDatabaseSystem OData service complex value).
    /// </summary>
    public class ReportCompletion
    {
        public DateTimeOffset CompletedDateTime { get; set; }
        public string CompletedBy { get; set; }
        public string FileName { get; set; }
        public Guid ReportReferenceId { get; set; }
    }
}
