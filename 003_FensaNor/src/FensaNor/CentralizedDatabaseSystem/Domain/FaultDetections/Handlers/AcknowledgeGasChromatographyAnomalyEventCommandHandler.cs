/*
 * Marks one gas chromatography anomaly event as acknowledged by the current user and saves it, as
 * the MediatR handler that answers with a Result. Handle rejects a missing event, then stamps it
 * with an Acknowledged status and an Acknowledgement built from globalDataSource.User and the
 * current UTC time. It then passes the event to the generic service's UpdateAsync under its Id and
 * wraps what comes back in a success result.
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
    public class AcknowledgeGasChromatographyAnomalyEventCommandHandler
    : IRequestHandler<AcknowledgeGasChromatographyAnomalyEventCommand, Result<GasChromatographyAnomalyEvent>>
    {
        /// <summary>
        /// Typed as the general service interface, though the constructor receives the
        /// unit-of-work-bound one; Handle uses only UpdateAsync.
        /// </summary>
        private readonly IGenericService<GasChromatographyAnomalyEvent> gasChromatographyAnomalyEventService;

        /// <summary>
        /// Supplies the user whose name, email and position go into the acknowledgement.
        /// </summary>
        private readonly IGlobalDataSource globalDataSource;

        public AcknowledgeGasChromatographyAnomalyEventCommandHandler(
            IUnitGenericService<GasChromatographyAnomalyEvent, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IGlobalDataSource globalDataSource)
        {
            gasChromatographyAnomalyEventService = genericService;
            this.globalDataSource = globalDataSource;
        }

        public async Task<Result<GasChromatographyAnomalyEvent>> Handle(
            AcknowledgeGasChromatographyAnomalyEventCommand request,
            CancellationToken cancellationToken)
        {
            // A missing event gives an error result instead of an exception, and nothing is saved.
            if (request.GasChromatographyAnomalyEvent is null)
            {
                return new ResultError<GasChromatographyAnomalyEvent>("GasChromatographyAnomalyEvent is null.");
            }

            // Status and acknowledgement are set on the request's object before the update, so
            // both are written by the same call.
            request.GasChromatographyAnomalyEvent.AcknowledgementStatus = AcknowledgementStatus.Acknowledged;
            request.GasChromatographyAnomalyEvent.Acknowledgement = new Acknowledgement
            {
                AcknowledgedBy = globalDataSource.User.Name,
                AcknowledgedByEmail = globalDataSource.User.Email,
                AcknowledgeDateTime = DateTime.UtcNow,
                Position = globalDataSource.User.Position
            };

            // The request's event is replaced by the value UpdateAsync returns, so the success
            // result carries that value rather than the object passed in.
            request.GasChromatographyAnomalyEvent = await gasChromatographyAnomalyEventService.UpdateAsync(
                request.GasChromatographyAnomalyEvent,
                request.GasChromatographyAnomalyEvent.Id);

            return new ResultSuccess<GasChromatographyAnomalyEvent>(request.GasChromatographyAnomalyEvent);
        }
    }
}
