namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals
{
    /// <summary>
    /// One approval of a report: who approved which revision when, and the file generated for it
    /// (complex type of the CentralizedDatabaseSystem OData service).
    /// </summary>
    public class Approval
    {
        public DateTimeOffset ApprovedDateTime { get; set; }

        public int Revision { get; set; }

        public string ApprovedBy { get; set; }

        public string FileName { get; set; }

        public Guid ReportReferenceId { get; set; }
    }
}
