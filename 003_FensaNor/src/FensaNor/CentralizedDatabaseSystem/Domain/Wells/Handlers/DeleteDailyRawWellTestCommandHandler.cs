/*
 * Deletes the single DailyRawWellTest carried by the command through the unit-of-work generic
 * service and reports the outcome as a Result.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class DeleteDailyRawWellTestCommandHandler : IRequestHandler<DeleteDailyRawWellTestCommand, Result>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<DailyRawWellTest> dailyRawWellTestService;

        public DeleteDailyRawWellTestCommandHandler(Brinotro.Core.Domain.Services.IUnitGenericService<DailyRawWellTest, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            this.dailyRawWellTestService = genericService;
        }

        public async Task<Result> Handle(DeleteDailyRawWellTestCommand request, CancellationToken cancellationToken)
        {
            // A missing entity is reported as a ResultError instead of reaching the service.
            if (request.DailyRawWellTest is null)
            {
                return new ResultError("DailyRawWellTest is null.");
            }

            // Exceptions from DeleteAsync are not caught, so they reach the caller instead of
            // becoming a ResultError. Success is returned only after the delete completes.
            await dailyRawWellTestService.DeleteAsync(request.DailyRawWellTest);
            return new ResultSuccess();
        }
    }
}
