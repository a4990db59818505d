/*
 * Contract for fetching the daily production operations report for a date and emailing it, with a
 * bool result from the send.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;

namespace FensaNor.CentralizedDatabaseSystem.Domain.DailyProductionOperationReports;

public interface IDailyProductionOperationReportService
{
    Task<DailyProductionOperationsReport> GetDailyProductionOperationsReportAsync(DateTimeOffset date);
    /// <summary>
    /// isManualAction defaults to false when callers omit it.
    /// </summary>
    Task<bool> SendDPOREmailAsync(DailyProductionOperationsReport data, bool isManualAction = false);
}
