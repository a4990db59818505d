using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands
{
    /// <summary>
    /// Command to acknowledge a gas composition event.
    /// </summary>
    public class AcknowledgeGasCompositionEventCommand : IRequest<Result<GasCompositionEvent>>
    {
        /// <summary>
        /// Gets or sets the gas composition event to be acknowledged.
        /// </summary>
        public GasCompositionEvent GasCompositionEvent { get; set; }
    }
}
