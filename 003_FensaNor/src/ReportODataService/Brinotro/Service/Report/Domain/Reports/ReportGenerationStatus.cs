namespace ReportODataService.Brinotro.Service.Report.Domain.Reports
{
    /// <summary>
    /// Report generation state: InProgress at 0, then Completed or Failed.
    /// </summary>
    public enum ReportGenerationStatus
    {
        InProgress,
        Completed,
        Failed
    }
}
