/*
 * Contract for asynchronously fetching the monthly PEReport for a given date.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports;

namespace FensaNor.CentralizedDatabaseSystem.Domain.PEMonthlyReports;

public interface IPEMonthlyReportService
{
    Task<PEReport> GetPEMonthlyReportAsync(DateTimeOffset date);
}
