using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands
{
    /// <summary>
    /// Command to update the Fault Detection User Configuration.
    /// </summary>
    public class FaultDetectionUserConfigurationUpsertCommand : IRequest<Result<FaultDetectionUserConfiguration>>
    {
        /// <summary>
        /// Gets or sets the FaultDetectionUserConfiguration to be updated.
        /// </summary>
        public FaultDetectionUserConfiguration Configuration { get; set; }
    }
}
