/*
 * Saves the fault detection user configuration, by insert or update, and clears the cached copy
 * that FaultDetectionUserConfigurationQueryHandler serves, so the next query reads the saved one.
 * Handle logs the incoming configuration as JSON to the console and rejects a null one. It inserts
 * when Id is 0 and otherwise updates by Id. It then removes the cache entry and returns the
 * configuration it was given.
 */
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers
{
    public class FaultDetectionUserConfigurationUpsertCommandHandler
    : IRequestHandler<FaultDetectionUserConfigurationUpsertCommand, Result<FaultDetectionUserConfiguration>>
    {
        private readonly IGenericService<FaultDetectionUserConfiguration> configurationService;
        /// <summary>
        /// Shared with the query handler through the key that handler defines; this handler only
        /// removes the entry.
        /// </summary>
        private readonly IMemoryCache memoryCache;

        public FaultDetectionUserConfigurationUpsertCommandHandler(
            IUnitGenericService<FaultDetectionUserConfiguration, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IMemoryCache memoryCache)
        {
            configurationService = genericService;
            this.memoryCache = memoryCache;
        }

        public async Task<Result<FaultDetectionUserConfiguration>> Handle(
            FaultDetectionUserConfigurationUpsertCommand request,
            CancellationToken cancellationToken)
        {
            // This log line runs before the null check, so a null configuration is logged too.
            Console.WriteLine("Upsert Fault Detection User Configuration: " +
                System.Text.Json.JsonSerializer.Serialize(request.Configuration));

            if (request.Configuration is null)
            {
                return new ResultError<FaultDetectionUserConfiguration>("Configuration cannot be null.");
            }

            // Id 0 is taken as not yet stored: a configuration with Id 0 goes to InsertAsync,
            // while one with Id 7 goes to UpdateAsync(configuration, 7).
            if (request.Configuration.Id == 0)
            {
                Console.WriteLine("Insert Fault Detection User Configuration: " +
                    System.Text.Json.JsonSerializer.Serialize(request.Configuration));
                await configurationService.InsertAsync(request.Configuration);
            }
            else
            {
                await configurationService.UpdateAsync(request.Configuration, request.Configuration.Id);
            }

            // The query caches the configuration, so the saved one is read again on the next query.
            memoryCache.Remove(FaultDetectionUserConfigurationQueryHandler.FaultDetectionUserConfigurationKey);

            // The result carries the request's configuration object, not a value returned by the
            // service.
            return new ResultSuccess<FaultDetectionUserConfiguration>(request.Configuration);
        }
    }
}
