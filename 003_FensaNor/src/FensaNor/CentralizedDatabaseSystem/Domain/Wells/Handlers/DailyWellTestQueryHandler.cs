/*
 * Answers daily well test queries by reading DailyWellTest rows through the generic service,
 * narrowing them by well name, date range and raw test type, and then applying the caller's
 * filter, sort and paging settings. Each result is cached in memory for five seconds, keyed by the
 * request serialized to JSON.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using Brinotro.Core.Domain.Extensions;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using System.Text.Json;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class DailyWellTestQueryHandler : IRequestHandler<DailyWellTestQuery, Result<ICollection<DailyWellTest>>>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<DailyWellTest> dailyWellTestService;
        private readonly IMemoryCache memoryCache;

        public DailyWellTestQueryHandler(Brinotro.Core.Domain.Services.IUnitGenericService<DailyWellTest, ICentralizedDatabaseSystemUnitOfWork> genericService, IMemoryCache memoryCache)
        {
            this.dailyWellTestService = genericService;
            this.memoryCache = memoryCache;
        }

        public async Task<Result<ICollection<DailyWellTest>>> Handle(DailyWellTestQuery request, CancellationToken cancellationToken)
        {
            // Every serialized property becomes part of the key, so requests that differ only in
            // Skip or Top are cached separately.
            var serializedRequest = JsonSerializer.Serialize(request);
            if (memoryCache.TryGetValue(serializedRequest, out Result<ICollection<DailyWellTest>> cachedResult))
            {
                return cachedResult;
            }

            var query = this.dailyWellTestService.Get();

            // A null or empty WellName adds no filter; upper-casing both sides makes the match
            // ignore case.
            if (!string.IsNullOrEmpty(request.WellName))
                query = query.Where(x => x.WellName.ToUpper() == request.WellName.ToUpper());
            // Dates are filtered only when both bounds are set; a request with a single bound gets
            // no date filter.
            if (request.FromDate is not null && request.ToDate is not null)
            {
                // Only year, month and day are kept, so any time of day is dropped and both end
                // days are included whole.
                Microsoft.OData.Edm.Date startDate = new Microsoft.OData.Edm.Date(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day);
                Microsoft.OData.Edm.Date endDate = new Microsoft.OData.Edm.Date(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day);
                query = query.Where(x => x.Date >= startDate);
                query = query.Where(x => x.Date <= endDate);
            }
            if (request.RawWellTestType is not null)
                query = query.Where(x => (Int32?)x.RawWellTestType == (Int32?)request.RawWellTestType);
            // The caller's descriptors, skip and top are applied on top of the fixed filters
            // above.
            var result = await query.AppendQuery(filterDescriptors: request.FilterDescriptors, skip: request.Skip, top: request.Top, sortDescriptors: request.SortDescriptors).ToCollectionAsync(true, cancellationToken);
            Result<ICollection<DailyWellTest>> returnResult = new ResultSuccess<ICollection<DailyWellTest>>(result);

            // The expiry is measured from insertion, not from the last read.
            memoryCache.Set(serializedRequest, returnResult, TimeSpan.FromSeconds(5));

            return returnResult;


        }
    }
}
