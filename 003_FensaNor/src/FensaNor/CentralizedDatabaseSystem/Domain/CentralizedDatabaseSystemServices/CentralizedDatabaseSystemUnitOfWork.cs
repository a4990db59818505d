/*
 * Gives access to the daily power generation and distribution records of the
 * CentralizedDatabaseSystem OData service through a generic repository. The ODataUnitOfWork base
 * builds the repository from the client factory.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions;
using Microsoft.OData.Extensions.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices
{
    /// <summary>
    /// The CentralizedDatabaseSystem OData service.
    /// </summary>
    public class CentralizedDatabaseSystemUnitOfWork : ODataUnitOfWork, ICentralizedDatabaseSystemUnitOfWork
    {
        public CentralizedDatabaseSystemUnitOfWork(IODataClientFactory clientFactory)
            : base(clientFactory, "CentralizedDatabaseSystem")
        {
        }

        /// <summary>
        /// Expression-bodied, so every read calls
        /// Repository&lt;DailyPowerGenerationAndDistribution&gt;() anew.
        /// </summary>
        public IGenericRepository<DailyPowerGenerationAndDistribution> DailyPowerGenerationAndDistributionRepository => Repository<DailyPowerGenerationAndDistribution>();
    }
}
