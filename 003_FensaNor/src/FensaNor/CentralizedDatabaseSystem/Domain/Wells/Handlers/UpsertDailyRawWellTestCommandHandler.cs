/*
 * Saves a DailyRawWellTest by updating it when it already has a positive Id and inserting it
 * otherwise. It then returns the stored entity as a successful Result.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class UpsertDailyRawWellTestCommandHandler : IRequestHandler<UpsertDailyRawWellTestCommand, Result<DailyRawWellTest>>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<DailyRawWellTest> dailyRawWellTestService;

        public UpsertDailyRawWellTestCommandHandler(Brinotro.Core.Domain.Services.IUnitGenericService<DailyRawWellTest, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            dailyRawWellTestService = genericService;
        }

        public async Task<Result<DailyRawWellTest>> Handle(UpsertDailyRawWellTestCommand request, CancellationToken cancellationToken)
        {
            // A null entity returns a typed ResultError before any service call.
            if (request.DailyRawWellTest is null)
            {
                return new ResultError<DailyRawWellTest>("DailyRawWellTest is null.");
            }

            // For example, Id 42 goes to UpdateAsync with 42 as the key, while an Id of 0 or below
            // goes to InsertAsync.
            if (request.DailyRawWellTest.Id > 0)
            {
                // The command's entity is replaced by what the service returns, so both the result
                // and the request hold the saved version.
                request.DailyRawWellTest = await dailyRawWellTestService.UpdateAsync(request.DailyRawWellTest, request.DailyRawWellTest.Id);
            }
            else
            {
                request.DailyRawWellTest = await dailyRawWellTestService.InsertAsync(request.DailyRawWellTest);
            }

            return new ResultSuccess<DailyRawWellTest>(request.DailyRawWellTest);
        }
    }
}
