/*
 * MediatR upsert request for one WellTestValidation. UpsertWellTestValidationCommandHandler
 * rejects a null entity, updates it by its own Id and returns the stored entity in a Result.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;

using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class UpsertWellTestValidationCommand : IRequest<Result<WellTestValidation>>
    {
        public WellTestValidation WellTestValidation { get; set; } = null!;
    }
}
