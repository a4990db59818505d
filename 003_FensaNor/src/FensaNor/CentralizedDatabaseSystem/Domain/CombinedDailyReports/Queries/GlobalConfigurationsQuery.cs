/*
 * Requests the global Configuration through MediatR with no parameters; its handler answers with a
 * Result<Configuration> that wraps the configuration.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Queries
{
    public class GlobalConfigurationsQuery : IRequest<Result<Configuration>>
    {
        public GlobalConfigurationsQuery()
        {
        }
    }
}
