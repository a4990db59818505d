using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers
{
    /// <summary>
    /// Returns the first fault detection user configuration, reading from the store at most once
    /// per five minutes while a value exists, and again after each save.
    /// </summary>
    public class FaultDetectionUserConfigurationQueryHandler
    : IRequestHandler<Queries.FaultDetectionUserConfigurationQuery, Result<FaultDetectionUserConfiguration>>
    {
        /// <summary>
        /// One fixed key is used for every request, so all callers share the same cached
        /// configuration.
        /// </summary>
        internal const string FaultDetectionUserConfigurationKey = "FaultDetectionUserConfiguration";
        private readonly IGenericService<FaultDetectionUserConfiguration> configurationService;
        private readonly IMemoryCache memoryCache;
        public FaultDetectionUserConfigurationQueryHandler(
            IUnitGenericService<FaultDetectionUserConfiguration, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IMemoryCache memoryCache)
        {
            this.memoryCache = memoryCache;
            configurationService = genericService;
        }

        public async Task<Result<FaultDetectionUserConfiguration>> Handle(
            Queries.FaultDetectionUserConfigurationQuery request,
            CancellationToken cancellationToken)
        {
            // A cache hit returns without touching the store. The upsert command removes the entry,
            // so only changes saved elsewhere wait up to five minutes for it to expire.
            if (memoryCache.TryGetValue(FaultDetectionUserConfigurationKey, out FaultDetectionUserConfiguration? cachedConfiguration))
            {
                return new ResultSuccess<FaultDetectionUserConfiguration>(cachedConfiguration);
            }

            // Only the first record is read; any further configurations are ignored.
            var configuration = await configurationService.Get()
                .FirstOrDefaultAsync(cancellationToken);

            // A null result is not cached, so each request keeps querying the store until a
            // configuration exists.
            if (configuration is not null)
            {
                memoryCache.Set(FaultDetectionUserConfigurationKey, configuration, TimeSpan.FromMinutes(5));
            }

            // When no configuration exists this still reports success, carrying a null value.
            return new ResultSuccess<FaultDetectionUserConfiguration>(configuration);
        }
    }
}
