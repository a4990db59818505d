using System.Collections.ObjectModel;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports
{
    /// <summary>
    /// Reads combined daily reports with their sections and judges whether a section is filled.
    /// </summary>
    public interface ICombinedDailyReportService
    {
        /// <summary>
        /// The report of the date with every section; null when the backend has none.
        /// </summary>
        Task<CombinedDailyReport> GetFullCombinedDailyReportAsync(DateTimeOffset date);

        /// <summary>
        /// The report of the date with the sections that approval checks.
        /// </summary>
        Task<CombinedDailyReport> GetCombinedDailyReportForApprovalAsync(DateTimeOffset date);

        /// <summary>
        /// The names of the section's properties that hold no value, leaving out the given one;
        /// null when there is no section.
        /// </summary>
        string[] GetTotalUnfillPropertyName(object section, string extraExemption = "");

        /// <summary>
        /// The summaries to print for the report.
        /// </summary>
        Collection<T> AppendSummary<T>(Collection<T> summaries, CombinedDailyReport combinedDailyReport);
    }
}
