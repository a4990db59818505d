/*
 * Answers a count query by handing its single predicate to the service as the only filter of a
 * table request. The number the service returns is wrapped in a success result.
 */
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Handlers
{
    /// <summary>
    /// Counts the condensate metering events that match the query's predicate.
    /// </summary>
    public class CondensateMeteringEventCountQueryHandler : IRequestHandler<CondensateMeteringEventCountQuery, Result<int>>
    {
        private readonly IGenericService<CondensateMeteringEvent> condensateMeteringEventService;

        public CondensateMeteringEventCountQueryHandler(IUnitGenericService<CondensateMeteringEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            condensateMeteringEventService = genericService;
        }

        public async Task<Result<int>> Handle(CondensateMeteringEventCountQuery request, CancellationToken cancellationToken)
        {
            // Only Filters is set on the request, so the count is whatever the service reports for
            // that one predicate.
            var count = await condensateMeteringEventService.GetCountAsync(new TableRequest<CondensateMeteringEvent> { Filters = [request.Predicate] });
            // Service failures are not caught here; they propagate out of Handle instead of
            // becoming an error result.
            return new ResultSuccess<int>(count);
        }
    }
}
