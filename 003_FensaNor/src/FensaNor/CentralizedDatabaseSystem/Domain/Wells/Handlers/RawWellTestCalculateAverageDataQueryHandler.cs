/*
 * Gets averaged raw well test data by passing the whole query to the centralized database system
 * service and returning its DailyRawWellTest as a successful Result.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class RawWellTestCalculateAverageDataQueryHandler : IRequestHandler<RawWellTestCalculateAverageDataQuery, Result<DailyRawWellTest>>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService;
        public RawWellTestCalculateAverageDataQueryHandler(ICentralizedDatabaseSystemService cdsService)
        {
            centralizedDatabaseSystemService = cdsService;
        }

        public async Task<Result<DailyRawWellTest>> Handle(RawWellTestCalculateAverageDataQuery request, CancellationToken cancellationToken)
        {
            // No validation or error mapping happens here. A null from the service is still
            // wrapped as success, and a thrown exception propagates.
            return new ResultSuccess<DailyRawWellTest>(await centralizedDatabaseSystemService.RawWellTestCalculateAverageDataAsync(request));
        }
    }
}
