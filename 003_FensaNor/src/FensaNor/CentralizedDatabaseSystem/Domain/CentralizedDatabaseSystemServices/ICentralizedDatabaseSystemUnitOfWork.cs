/*
 * Extends the shared unit-of-work contract with one typed repository, so daily power generation
 * and distribution records are reached through the same unit of work.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices
{
  public interface ICentralizedDatabaseSystemUnitOfWork : IUnitOfWork
  {
    IGenericRepository<DailyPowerGenerationAndDistribution> DailyPowerGenerationAndDistributionRepository { get; }
  }
}
