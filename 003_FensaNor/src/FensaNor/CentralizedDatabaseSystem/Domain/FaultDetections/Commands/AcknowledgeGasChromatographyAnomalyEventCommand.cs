using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using System;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands
{
    /// <summary>
    /// Command to acknowledge a gas chromatography event.
    /// </summary>
    public class AcknowledgeGasChromatographyAnomalyEventCommand : IRequest<Result<GasChromatographyAnomalyEvent>>
    {
        /// <summary>
        /// Gets or sets the GC event to be acknowledged.
        /// </summary>
        public GasChromatographyAnomalyEvent GasChromatographyAnomalyEvent { get; set; }
    }
}
