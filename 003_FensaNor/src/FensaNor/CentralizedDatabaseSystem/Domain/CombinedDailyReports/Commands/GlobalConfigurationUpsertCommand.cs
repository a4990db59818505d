/*
 * MediatR request carrying one configuration to insert or update; its handler returns a result
 * wrapping that configuration.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands
{
    public class GlobalConfigurationUpsertCommand : IRequest<Result<Configuration>>
    {
        public Configuration Configuration { get; set; } = null!;
    }
}
