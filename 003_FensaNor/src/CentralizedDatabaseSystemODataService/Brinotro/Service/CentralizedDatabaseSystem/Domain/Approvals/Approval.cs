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

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals
{
    /// <summary>
    /// The reviewers of a record and their remarks, one entry per revision.
    /// </summary>
    public class Evaluation
    {
        public System.Collections.ObjectModel.Collection<RevisionRemark> Remark { get; set; } = new();

        public System.Collections.ObjectModel.Collection<string> ReviewedBy { get; set; } = new();

        public DateTimeOffset LastEvaluateDateTime { get; set; }
    }

    /// <summary>
    /// The remarks made on one revision.
    /// </summary>
    public class RevisionRemark
    {
        public int Revision { get; set; }

        public System.Collections.ObjectModel.Collection<string> Remarks { get; set; } = new();
    }
}
