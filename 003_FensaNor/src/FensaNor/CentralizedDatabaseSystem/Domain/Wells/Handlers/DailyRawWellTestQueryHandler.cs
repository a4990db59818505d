/*
 * Answers a daily raw well test query by narrowing the service's queryable with whichever optional
 * filters the request sets, then applying the caller's filter descriptors, sorting and paging
 * before materializing the rows. Each result is held in the memory cache for five seconds under a
 * key built from the request, so an identical request in that window returns the stored result
 * without querying again.
 */
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class DailyRawWellTestQueryHandler : IRequestHandler<DailyRawWellTestQuery, Result<ICollection<DailyRawWellTest>>>
    {
        private readonly IGenericService<DailyRawWellTest> dailyRawWellTestService;
        private readonly IMemoryCache memoryCache;

        public DailyRawWellTestQueryHandler(IUnitGenericService<DailyRawWellTest, ICentralizedDatabaseSystemUnitOfWork> genericService, IMemoryCache memoryCache)
        {
            dailyRawWellTestService = genericService;
            this.memoryCache = memoryCache;
        }

        public async Task<Result<ICollection<DailyRawWellTest>>> Handle(DailyRawWellTestQuery request, CancellationToken cancellationToken)
        {
            // The key is the JSON of the whole request, so requests differing in any property,
            // even Skip or Top, get separate entries.
            var cacheKey = System.Text.Json.JsonSerializer.Serialize(request);
            if (memoryCache.TryGetValue(cacheKey, out Result<ICollection<DailyRawWellTest>> cachedResult))
            {
                return cachedResult;
            }

            var query = dailyRawWellTestService.Get();

            if (!string.IsNullOrEmpty(request.WellName))
            {
                // Both sides are upper-cased, so the match ignores case: "well-a" matches a stored
                // "WELL-A".
                query = query.Where(x => x.WellName.ToUpper() == request.WellName.ToUpper());
            }

            if (!string.IsNullOrEmpty(request.WellTestName))
            {
                query = query.Where(x => x.WellTestName.ToUpper() == request.WellTestName.ToUpper());
            }

            if(request.Date != null)
            {
                // A single Date wins over FromDate and ToDate, which are then ignored; only year,
                // month and day are kept, so any time part is dropped.
                query = query.Where(x => x.Date == new Microsoft.OData.Edm.Date(request.Date.Value.Year,request.Date.Value.Month, request.Date.Value.Day));
            }
            else
            {
                // The range applies only when both bounds are set and includes both ends; one
                // bound alone adds no date filter.
                if(request.FromDate != null && request.ToDate != null)
                {
                    var startDate = new Microsoft.OData.Edm.Date(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day);
                    var endDate = new Microsoft.OData.Edm.Date(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day);

                    query = query.Where(x => x.Date >= startDate);
                    query = query.Where(x => x.Date <= endDate);
                }
            }

            if (request.RawWellTestType != null)
            {
                query = query.Where(x => x.RawWellTestType == request.RawWellTestType);
            }

            // The narrowing filters come first, so Skip and Top page over the filtered set rather
            // than the whole table.
            var resultSuccess = new ResultSuccess<ICollection<DailyRawWellTest>>((await query.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors).ToCollectionAsync(true, cancellationToken)));

            // The cached entry expires five seconds after it is stored.
            memoryCache.Set(cacheKey, resultSuccess, TimeSpan.FromSeconds(5));

            return resultSuccess;
        }
    }
}
