/*
 * Answers WellTestValidationQuery with a filtered, paged list of WellTestValidation rows and
 * caches each result in IMemoryCache for five seconds. On a cache miss it adds optional filters
 * for well name, date range and status. It then passes the filter descriptors, paging and sort
 * descriptors to AppendQuery and materializes the rows.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;

using MediatR;

using Microsoft.Extensions.Caching.Memory;
using Microsoft.OData.Edm;

using System.Text.Json;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class WellTestValidationQueryHandler(IUnitGenericService<WellTestValidation, ICentralizedDatabaseSystemUnitOfWork> genericService, IMemoryCache memoryCache) : IRequestHandler<WellTestValidationQuery, Result<ICollection<WellTestValidation>>>
    {
        private readonly IGenericService<WellTestValidation> wellTestValidationService = genericService;
        public async Task<Result<ICollection<WellTestValidation>>> Handle(WellTestValidationQuery request, CancellationToken cancellationToken)
        {
            // The key is the JSON of the request's public properties, so two requests with equal
            // values share one cache entry, and any difference in a filter, paging value or sort
            // gives a new key.
            var cacheKey = JsonSerializer.Serialize(request);
            if (memoryCache.TryGetValue(cacheKey, out Result<ICollection<WellTestValidation>>? result))
            {
                return result!;
            }
            var queryable = wellTestValidationService.Get();
            if (!string.IsNullOrEmpty(request.WellName))
            {
                // Both sides are upper-cased, so "well-a" and "WELL-A" select the same rows.
                queryable = queryable.Where(x => x.WellName.ToUpper() == request.WellName.ToUpper());
            }
            // The date range is applied only when both ends are given. Time of day is dropped and
            // both bounds are inclusive, so a From at 23:00 on day 1 and a To at 01:00 on day 2
            // cover both whole days.
            if (request.FromDate != null && request.ToDate != null)
            {
                Date startDate = new Date(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day);
                Date endDate = new Date(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day);
                queryable = queryable.Where(x => x.Date >= startDate).Where(x => x.Date <= endDate);
            }
            if (request.Status != null)
            {
                queryable = queryable.Where(x => x.Status == request.Status);
            }
            var queryResult = await queryable.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors).ToCollectionAsync(true, cancellationToken);
            result = new ResultSuccess<ICollection<WellTestValidation>>(queryResult);
            // The entry expires five seconds after it is set, so an identical query can return
            // rows that were changed since then for up to that long.
            memoryCache.Set(cacheKey, result, TimeSpan.FromSeconds(5));
            return result;
        }
    }
}
