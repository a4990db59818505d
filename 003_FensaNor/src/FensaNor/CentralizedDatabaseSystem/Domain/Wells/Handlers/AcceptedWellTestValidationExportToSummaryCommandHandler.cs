using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    /// <summary>
    /// Has the report service fill the accepted well test summary template (the one the template
    /// page keeps) for the query's dates; the result is the id of the report file.
    /// </summary>
    public class AcceptedWellTestValidationExportToSummaryCommandHandler(IReportAPIClient reportAPIClient) : IRequestHandler<AcceptedWellTestValidationExportToSummaryCommand, Result<Guid>>
    {
        public async Task<Result<Guid>> Handle(AcceptedWellTestValidationExportToSummaryCommand request, CancellationToken cancellationToken)
        {
            return new ResultSuccess<Guid>(await reportAPIClient.AcceptedWellTestReport_GenerateAsync("AcceptedWellTestSummaryTemplate.xlsx", request.AcceptedWellTestReportQuery, cancellationToken));
        }
    }
}
