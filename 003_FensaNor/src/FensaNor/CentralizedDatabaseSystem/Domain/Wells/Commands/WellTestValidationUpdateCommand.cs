/*
 * MediatR request that applies one UpdateActionEnum action to a collection of WellTestValidation
 * ids; its handler answers with a Result that wraps a bool.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class WellTestValidationUpdateCommand : IRequest<Result<bool>>
    {
        public ICollection<long> wellTestValidationIds { get; set; } = null!;

        public UpdateActionEnum Action { get; set; }
    }
}
