/*
 * Acknowledges a gas composition event on behalf of the current user and persists it, as the
 * MediatR handler for AcknowledgeGasCompositionEventCommand. The event arrives on the command, and
 * Handle returns an error result if it is null. Otherwise Handle sets the status to Acknowledged
 * and attaches the user's name, email and position from globalDataSource with the current UTC
 * time. It then saves the event through UpdateAsync, keyed by the event's Id.
 */
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers
{
    public class AcknowledgeGasCompositionEventCommandHandler : IRequestHandler<AcknowledgeGasCompositionEventCommand, Result<GasCompositionEvent>>
    {
        /// <summary>
        /// Assigned from the unit-of-work service given to the constructor and held through its
        /// generic interface.
        /// </summary>
        private readonly IGenericService<GasCompositionEvent> gasCompositionEventService;

        private readonly IGlobalDataSource globalDataSource;

        public AcknowledgeGasCompositionEventCommandHandler(
            IUnitGenericService<GasCompositionEvent, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IGlobalDataSource globalDataSource)
        {
            gasCompositionEventService = genericService;
            this.globalDataSource = globalDataSource;
        }

        public async Task<Result<GasCompositionEvent>> Handle(
            AcknowledgeGasCompositionEventCommand request,
            CancellationToken cancellationToken)
        {
            // Null yields a ResultError and skips the save entirely.
            if (request.GasCompositionEvent is null)
            {
                return new ResultError<GasCompositionEvent>("GasCompositionEvent is null.");
            }

            request.GasCompositionEvent.AcknowledgementStatus = AcknowledgementStatus.Acknowledged;
            request.GasCompositionEvent.Acknowledgement = new Acknowledgement
            {
                AcknowledgedBy = globalDataSource.User.Name,
                AcknowledgedByEmail = globalDataSource.User.Email,
                AcknowledgeDateTime = DateTime.UtcNow,
                Position = globalDataSource.User.Position
            };

            // What UpdateAsync returns overwrites the command's event and becomes the success
            // payload.
            request.GasCompositionEvent = await gasCompositionEventService.UpdateAsync(
                request.GasCompositionEvent,
                request.GasCompositionEvent.Id);

            return new ResultSuccess<GasCompositionEvent>(request.GasCompositionEvent);
        }
    }
}
