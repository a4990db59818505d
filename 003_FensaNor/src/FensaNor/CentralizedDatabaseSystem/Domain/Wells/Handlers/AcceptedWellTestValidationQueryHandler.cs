/*
 * Answers an accepted well test validation query by narrowing the service's base query and caching
 * the result briefly. A cache lookup runs first, keyed by the whole request. On a miss it adds an
 * optional case-insensitive well-name filter and an optional inclusive date range. It then applies
 * the request's filter, sort and paging descriptors, materializes the list, and caches it for five
 * seconds.
 */
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using System;
using System.Collections.Generic;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Text.Json;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using Microsoft.OData.Edm;


namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class AcceptedWellTestValidationQueryHandler : IRequestHandler<AcceptedWellTestValidationQuery, Result<ICollection<AcceptedWellTestValidation>>>
    {
        private readonly IGenericService<AcceptedWellTestValidation> acceptedWellTestValidationService;
        private readonly IMemoryCache memoryCache;

        public AcceptedWellTestValidationQueryHandler(IUnitGenericService<AcceptedWellTestValidation, ICentralizedDatabaseSystemUnitOfWork> genericService, IMemoryCache memoryCache)
        {
            this.acceptedWellTestValidationService = genericService;
            this.memoryCache = memoryCache;
        }

        public async Task<Result<ICollection<AcceptedWellTestValidation>>> Handle(AcceptedWellTestValidationQuery request, CancellationToken cancellationToken)
        {
            // Every serialized property of the request is in the key, so requests differing in any
            // field, paging included, get separate cache entries.
            string key = JsonSerializer.Serialize(request);

            if (memoryCache.TryGetValue(key, out Result<ICollection<AcceptedWellTestValidation>> cachedResult))
            {
                return cachedResult;
            }

            var query = acceptedWellTestValidationService.Get();

            // Both sides are upper-cased, so a null or empty name skips the filter entirely.
            if (!String.IsNullOrEmpty(request.WellName))
                query = query.Where(x => x.WellName.ToUpper() == request.WellName.ToUpper());

            // The range applies only when both bounds are given; a single bound is ignored.
            if (request.FromDate.HasValue && request.ToDate.HasValue)
            {

                // Time of day is dropped, so both ends are inclusive whole days.
                Date startDate = new(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day);
                Date endDate = new(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day);

                query = query.Where(x => x.Date >= startDate).Where(x => x.Date <= endDate);
            }

            // The descriptors run after the name and date filters, so skip and top page the
            // already narrowed set.
            var response = new ResultSuccess<ICollection<AcceptedWellTestValidation>>(await query.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors).ToCollectionAsync(true, cancellationToken));

            // Within five seconds, repeat requests get this same result object back.
            memoryCache.Set(key, response, TimeSpan.FromSeconds(5));

            return response;
        }
    }
}
