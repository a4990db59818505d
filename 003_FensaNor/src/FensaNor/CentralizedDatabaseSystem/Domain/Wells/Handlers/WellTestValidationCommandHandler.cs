/*
 * Handles WellTestValidationUpdateCommand by passing the whole command to
 * UpdateWellTestValdationDataActionAsync and wrapping the returned bool in ResultSuccess. A false
 * return therefore still arrives as a success Result, and exceptions from the service propagate.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class WellTestValidationCommandHandler(ICentralizedDatabaseSystemService cdsService) : IRequestHandler<WellTestValidationUpdateCommand, Result<bool>>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService = cdsService;
        public async Task<Result<bool>> Handle(WellTestValidationUpdateCommand request, CancellationToken cancellationToken)
        {
            return new ResultSuccess<bool>(await centralizedDatabaseSystemService.UpdateWellTestValdationDataActionAsync(request));
        }
    }
}
