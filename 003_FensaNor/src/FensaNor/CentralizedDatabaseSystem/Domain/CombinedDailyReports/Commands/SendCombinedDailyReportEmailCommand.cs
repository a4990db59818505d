/*
 * MediatR request to email the given combined daily report; its handler returns a plain success or
 * error result.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands
{
    public class SendCombinedDailyReportEmailCommand : IRequest<Result>
    {
        public CombinedDailyReport CombinedDailyReport { get; set; } = null!;
    }
}
