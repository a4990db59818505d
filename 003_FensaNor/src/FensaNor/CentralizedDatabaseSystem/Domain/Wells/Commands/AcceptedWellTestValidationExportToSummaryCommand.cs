/*
 * MediatR request that carries an AcceptedWellTestReportQuery, which may be left null; its handler
 * answers with a Result that wraps a Guid.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class AcceptedWellTestValidationExportToSummaryCommand : IRequest<Result<Guid>>
    {
        public AcceptedWellTestReportQuery? AcceptedWellTestReportQuery { get; set; }
    }
}
