using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands
{
    /// <summary>
    /// Command to acknowledge a stream densitometer event.
    /// </summary>
    public class AcknowledgeStreamDensitometerEventCommand : IRequest<Result<StreamDensitometerEvent>>
    {
        /// <summary>
        /// Gets or sets the StreamDensitometerEvent to be acknowledged.
        /// </summary>
        public StreamDensitometerEvent StreamDensitometerEvent { get; set; }
    }
}
