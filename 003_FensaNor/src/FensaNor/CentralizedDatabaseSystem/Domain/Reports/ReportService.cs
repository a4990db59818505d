using System.Net;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using IReportAPIClient = FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI.IReportAPIClient;
using CombinedDailyReport = CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports.CombinedDailyReport;
using DailyHIPFiscalMeteringReportQuery = FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI.DailyHIPFiscalMeteringReportQuery;
using FensaNor.CentralizedDatabaseSystem.Domain.Workspaces;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Reports
{
    /// <summary>
    /// The report API renders a report from the template of that report (the file the template page
    /// keeps); the file it makes is kept by the workspace service under the returned id.
    /// </summary>
    public class ReportService : IReportService
    {
        /// <summary>
        /// The name the daily production operation report template page stores its template under.
        /// </summary>
        private const string DailyProductionOperationsReportTemplate = "DPORTemplate.xlsx";

        /// <summary>
        /// The names the combined daily report template page and the HIP fiscal report keep their
        /// templates under.
        /// </summary>
        private const string CombinedDailyReportTemplate = "CombinedDailyReportTemplate.xlsx";
        private const string DailyHIPFiscalMeteringReportTemplate = "DailyHIPFiscalMeteringReportTemplate.xlsx";

        private readonly IReportAPIClient reportAPIClient;
        private readonly IWorkspaceService workspaceService;

        public ReportService(IReportAPIClient reportAPIClient, IWorkspaceService workspaceService)
        {
            this.reportAPIClient = reportAPIClient;
            this.workspaceService = workspaceService;
        }

        public Task<Guid> GenerateDailyProductionOperationsReportAsync(string fileName, DailyProductionOperationsReport dailyProductionOperationsReport, CancellationToken cancellationToken = default)
            => reportAPIClient.GenerateDailyProductionOperationsReportAsync(DailyProductionOperationsReportTemplate, fileName, dailyProductionOperationsReport, cancellationToken);

        public Task<Guid> GenerateCombinedDailyReportAsync(CombinedDailyReport combinedDailyReport, CancellationToken cancellationToken = default)
            => reportAPIClient.GenerateCombinedDailyReportAsync(CombinedDailyReportTemplate, combinedDailyReport, cancellationToken);

        public Task<Guid> GenerateHIPFiscalMeteringReportAsync(DailyHIPFiscalMeteringReportQuery reportQuery, CancellationToken cancellationToken = default)
            => reportAPIClient.DailyHIPFiscalMeteringReport_GenerateAsync(DailyHIPFiscalMeteringReportTemplate, reportQuery, cancellationToken);

        /// <summary>
        /// The workspace keeps one file per id, so <paramref name="version"/> asks for nothing more.
        /// The file is copied into memory, because callers rewind it to send it more than once.
        /// </summary>
        public async Task<Stream> DownloadReportAsync(Guid referenceId, int version = 0, CancellationToken cancellationToken = default)
        {
            try
            {
                using var response = await workspaceService.DownloadAsync(referenceId, cancellationToken);
                var stream = new MemoryStream();
                await response.Stream.CopyToAsync(stream, cancellationToken);
                stream.Position = 0;
                return stream;
            }
            catch (HttpRequestException exception) when (exception.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }
    }
}
