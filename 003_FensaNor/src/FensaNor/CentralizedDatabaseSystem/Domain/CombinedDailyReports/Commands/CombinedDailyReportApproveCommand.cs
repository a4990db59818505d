/*
 * MediatR request to approve a combined daily report; its handler answers with a result carrying a
 * combined daily report.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands
{
    public class CombinedDailyReportApproveCommand : IRequest<Result<CombinedDailyReport>>
    {
        public CombinedDailyReport CombinedDailyReport { get; set; } = null!;
    }
}
