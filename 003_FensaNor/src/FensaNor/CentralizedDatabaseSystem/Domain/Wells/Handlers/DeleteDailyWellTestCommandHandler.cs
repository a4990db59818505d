/*
 * Deletes the DailyWellTest carried by the command through the unit-of-work generic service. It
 * returns ResultError for a null entity and ResultSuccess after the delete.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class DeleteDailyWellTestCommandHandler : IRequestHandler<DeleteDailyWellTestCommand, Result>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<DailyWellTest> dailyWellTestService;

        public DeleteDailyWellTestCommandHandler(Brinotro.Core.Domain.Services.IUnitGenericService<DailyWellTest, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            this.dailyWellTestService = genericService;
        }

        public async Task<Result> Handle(DeleteDailyWellTestCommand request, CancellationToken cancellationToken)
        {
            // The null check runs first, so the service is never called without an entity.
            if (request.DailyWellTest is null)
            {
                return new ResultError("DailyWellTest is null.");
            }

            // A failure thrown by DeleteAsync propagates out of Handle; it is not turned into a
            // ResultError.
            await dailyWellTestService.DeleteAsync(request.DailyWellTest);
            return new ResultSuccess();
        }
    }
}
