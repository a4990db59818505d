namespace FensaNor.CentralizedDatabaseSystem.Domain.Reports
{
    /// <summary>
    /// The form of a generated report file that a download asks for.
    /// </summary>
    public enum ReportType
    {
        Pdf,
        Excel,
    }
}
