/*
 * Returns the global configuration, reading it from the in-memory cache when present and otherwise
 * querying the configuration service for the first record of Global type. A found configuration is
 * cached for five minutes. A missing one is not cached, so each later request queries again until
 * one exists. The result is a success either way and holds null when none is found.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Queries;
using Brinotro.Core.Domain.Services;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Handlers
{
    public class GlobalConfigurationsQueryHandler : IRequestHandler<GlobalConfigurationsQuery, Result<Configuration?>>
    {
        /// <summary>
        /// A single cache key, so every request shares one cached global configuration.
        /// </summary>
        private const string GlobalConfigurationKey = "GlobalConfiguration";
        private readonly IGenericService<Configuration> configurationService;
        private readonly IMemoryCache memoryCache;
        public GlobalConfigurationsQueryHandler(
            IUnitGenericService<Configuration, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IMemoryCache memoryCache)
        { 
            this.memoryCache = memoryCache;
            configurationService = genericService;
        }

        public async Task<Result<Configuration?>> Handle(GlobalConfigurationsQuery request, CancellationToken cancellationToken)
        {
            // A cache hit returns without touching the database or the cancellation token.
            if(memoryCache.TryGetValue(GlobalConfigurationKey, out Configuration? cached))
            {
                return new ResultSuccess<Configuration?>(cached);
            }

            var configuration = await configurationService.Get()
                .Where(x=>x.ConfigurationType == ConfigurationType.Global)
                .FirstOrDefaultAsync(cancellationToken);

            if(configuration != null)
            {
                // Absolute five-minute expiry: an update saved by the upsert handler, which does
                // not touch this key, is seen here only after the entry lapses.
                memoryCache.Set(GlobalConfigurationKey, configuration, TimeSpan.FromMinutes(5));
            }

            return new ResultSuccess<Configuration?>(configuration);
        }
    }
}
