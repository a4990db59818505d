using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    /// <summary>
    /// Has the report service write one well's accepted well tests between the query's dates to
    /// the well test database; the result is the id of the exported file.
    /// </summary>
    public class AcceptedWellTestValidationExportToDatabaseCommandHandler(IReportAPIClient reportAPIClient) : IRequestHandler<AcceptedWellTestValidationExportToDatabaseCommand, Result<Guid>>
    {
        public async Task<Result<Guid>> Handle(AcceptedWellTestValidationExportToDatabaseCommand request, CancellationToken cancellationToken)
        {
            return new ResultSuccess<Guid>(await reportAPIClient.AcceptedWellTestReport_ExportToDatabaseAsync(request.ExportToDatabaseQuery, cancellationToken));
        }
    }
}
