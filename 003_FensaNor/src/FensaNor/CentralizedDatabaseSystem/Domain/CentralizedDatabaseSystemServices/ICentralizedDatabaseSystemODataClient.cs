/*
 * Declares a single patch operation: an entity found by an untyped id and a type name receives a
 * dictionary of property deltas, and a bool reports the outcome.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices
{
    public interface ICentralizedDatabaseSystemODataClient
    {
        Task<bool> PatchAsync(object id, string typeName, IDictionary<string, object> deltas);
    }
}
