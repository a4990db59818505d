/*
 * Implemented by types that carry a settable collection of UniformanceResult values.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Uniformances;
using System.Collections.ObjectModel;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

public interface IUniformanceValidation
{
    Collection<UniformanceResult> UniformanceResults { get; set; }
}
