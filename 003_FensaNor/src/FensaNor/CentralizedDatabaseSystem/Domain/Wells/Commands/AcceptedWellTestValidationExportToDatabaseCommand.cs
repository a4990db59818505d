/*
 * MediatR request that carries an optional ExportToDatabaseQuery; its handler answers with a
 * Result that wraps a Guid.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class AcceptedWellTestValidationExportToDatabaseCommand : IRequest<Result<Guid>>
    {
        public ExportToDatabaseQuery? ExportToDatabaseQuery { get; set; }
    }
}
