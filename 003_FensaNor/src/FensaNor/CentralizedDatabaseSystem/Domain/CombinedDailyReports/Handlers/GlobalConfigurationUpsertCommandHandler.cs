/*
 * Handles the upsert request by writing the configuration through the generic service bound to the
 * centralized database unit of work. An Id of zero selects an insert, and any other Id selects an
 * update of that record. A null configuration yields an error result; otherwise the same object is
 * returned in a success result.
 */
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Handlers
{
    public class GlobalConfigurationUpsertCommandHandler : IRequestHandler<GlobalConfigurationUpsertCommand, Result<Configuration>>
    {
        private readonly IGenericService<Configuration> configurationService;

        public GlobalConfigurationUpsertCommandHandler(
            IUnitGenericService<Configuration, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            configurationService = genericService;
        }
        public async Task<Result<Configuration>> Handle(GlobalConfigurationUpsertCommand request, CancellationToken cancellationToken)
        {
            // Logs before the null check; serializing a null configuration prints null rather than
            // failing.
            Console.WriteLine($"Upsert Global Configuration: {JsonSerializer.Serialize(request.Configuration)}");

            if (request.Configuration == null)
            {
                return new ResultError<Configuration>("Configuration cannot be null.");
            }

            // Zero marks a new record: Id 0 inserts, while Id 7 updates the stored row with key 7.
            if(request.Configuration.Id == 0)
            {
                Console.WriteLine($"Insert Global Configuration: {JsonSerializer.Serialize(request.Configuration)}");

                await configurationService.InsertAsync(request.Configuration);
            }
            else
            {
                await configurationService.UpdateAsync(request.Configuration, request.Configuration.Id);
            }

            return new ResultSuccess<Configuration>(request.Configuration);
        }
    }
}
