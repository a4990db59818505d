namespace ReportODataService.Brinotro.Service.Report.Domain.Reports
{
    /// <summary>
    /// The receipt of a report generation request (Report OData service entity).
    /// </summary>
    public class ReportReceipt
    {
        public Guid Id { get; set; }
    }
}
