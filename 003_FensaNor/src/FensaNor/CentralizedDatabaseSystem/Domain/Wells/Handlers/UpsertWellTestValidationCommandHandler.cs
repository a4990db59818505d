/*
 * Handles UpsertWellTestValidationCommand by writing the given WellTestValidation through the
 * generic service's UpdateAsync, keyed by the entity's own Id. A null entity returns a ResultError
 * at once, and the service is never called.
 */
using Brinotro.Core.Domain.Services;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;

using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class UpsertWellTestValidationCommandHandler(IUnitGenericService<WellTestValidation, ICentralizedDatabaseSystemUnitOfWork> genericService) : IRequestHandler<UpsertWellTestValidationCommand, Result<WellTestValidation>>
    {
        /// <summary>
        /// The unit-of-work service is stored as IGenericService, and that interface is all this
        /// handler needs.
        /// </summary>
        private readonly IGenericService<WellTestValidation> wellTestValidationService = genericService;
        public async Task<Result<WellTestValidation>> Handle(UpsertWellTestValidationCommand request, CancellationToken cancellationToken)
        {
            if (request.WellTestValidation == null)
            {
                return new ResultError<WellTestValidation>("WellTestValidation is null.");
            }
            // Replaces the command's entity with what UpdateAsync returns, so the ResultSuccess
            // below holds that returned object rather than the caller's instance.
            request.WellTestValidation = await wellTestValidationService.UpdateAsync(request.WellTestValidation, request.WellTestValidation.Id);
            return new ResultSuccess<WellTestValidation>(request.WellTestValidation);
        }
    }
}
