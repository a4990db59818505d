using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using CombinedDailyReport = CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports.CombinedDailyReport;
using DailyHIPFiscalMeteringReportQuery = FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI.DailyHIPFiscalMeteringReportQuery;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Reports
{
    /// <summary>
    /// Generates report files through the report API and reads them back by their reference id.
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// Renders the report with the daily production operation report template; returns the
        /// reference id of the file, named <paramref name="fileName"/>.
        /// </summary>
        Task<Guid> GenerateDailyProductionOperationsReportAsync(string fileName, DailyProductionOperationsReport dailyProductionOperationsReport, CancellationToken cancellationToken = default);

        /// <summary>
        /// The generated file as a seekable stream, or null when none is kept under the id.
        /// </summary>
        Task<Stream> DownloadReportAsync(Guid referenceId, int version = 0, CancellationToken cancellationToken = default);

        /// <summary>
        /// Renders the report with the combined daily report template; returns the reference id of
        /// the file.
        /// </summary>
        Task<Guid> GenerateCombinedDailyReportAsync(CombinedDailyReport combinedDailyReport, CancellationToken cancellationToken = default);

        /// <summary>
        /// Renders the HIP fiscal metering report the query names; returns the reference id of the file.
        /// </summary>
        Task<Guid> GenerateHIPFiscalMeteringReportAsync(DailyHIPFiscalMeteringReportQuery reportQuery, CancellationToken cancellationToken = default);
    }
}
