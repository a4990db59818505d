/*
 * Records that the current user has acknowledged a stream densitometer event and writes the change
 * back through the generic update service. The command carries the event, and a null event ends in
 * an error result. Otherwise Handle sets the Acknowledged status and an Acknowledgement from the
 * signed-in user's details and the UTC time. It updates the stored event by its Id and returns the
 * updated event in a success result.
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
    public class AcknowledgeStreamDensitometerEventCommandHandler
    : IRequestHandler<AcknowledgeStreamDensitometerEventCommand, Result<StreamDensitometerEvent>>
    {
        private readonly IGenericService<StreamDensitometerEvent> streamDensitometerEventService;

        /// <summary>
        /// Read once per Handle call for the acknowledging user's details.
        /// </summary>
        private readonly IGlobalDataSource globalDataSource;

        public AcknowledgeStreamDensitometerEventCommandHandler(
            IUnitGenericService<StreamDensitometerEvent, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IGlobalDataSource globalDataSource)
        {
            streamDensitometerEventService = genericService;
            this.globalDataSource = globalDataSource;
        }

        public async Task<Result<StreamDensitometerEvent>> Handle(
            AcknowledgeStreamDensitometerEventCommand request,
            CancellationToken cancellationToken)
        {
            // Guard only on the event itself; an error result is returned and no update happens.
            if (request.StreamDensitometerEvent is null)
            {
                return new ResultError<StreamDensitometerEvent>("StreamDensitometerEvent is null.");
            }

            request.StreamDensitometerEvent.AcknowledgementStatus = AcknowledgementStatus.Acknowledged;
            // User details are read from globalDataSource at this moment, so they describe whoever
            // runs the command, and the time is taken in UTC.
            request.StreamDensitometerEvent.Acknowledgement = new Acknowledgement
            {
                AcknowledgedBy = globalDataSource.User.Name,
                AcknowledgedByEmail = globalDataSource.User.Email,
                AcknowledgeDateTime = DateTime.UtcNow,
                Position = globalDataSource.User.Position
            };

            // The update result replaces the command's event before it is wrapped for return.
            request.StreamDensitometerEvent = await streamDensitometerEventService.UpdateAsync(
                request.StreamDensitometerEvent,
                request.StreamDensitometerEvent.Id);

            return new ResultSuccess<StreamDensitometerEvent>(request.StreamDensitometerEvent);
        }
    }
}
