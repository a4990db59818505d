/*
 * A MediatR request with no parameters, whose handler answers with the fault-detection user
 * configuration wrapped in a Result.
 */
using MediatR;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries
{
    public class FaultDetectionUserConfigurationQuery : IRequest<Result<FaultDetectionUserConfiguration>>
    {
    }
}
