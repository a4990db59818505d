/*
 * Acknowledges one condensate metering event for the signed-in user. It stamps the acknowledged
 * status on the event, together with an acknowledgement record built from the shared user. It then
 * sends the whole event to the service as an update and returns what the service gives back.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Handlers
{
    /// <summary>
    /// Marks a metering event as acknowledged, records who acknowledged it and when, and saves it.
    /// </summary>
    public class AcknowledgeCondensateMeteringEventCommandHandler : IRequestHandler<AcknowledgeCondensateMeteringEventCommand, Result<CondensateMeteringEvent>>
    {
        /// <summary>
        /// Typed as the plain generic service; the unit-of-work service from the constructor is
        /// assigned to it.
        /// </summary>
        private readonly Brinotro.Core.Domain.Services.IGenericService<CondensateMeteringEvent> condensateMeteringEventService;
        private readonly IGlobalDataSource globalDataSource;

        public AcknowledgeCondensateMeteringEventCommandHandler(Brinotro.Core.Domain.Services.IUnitGenericService<CondensateMeteringEvent, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IGlobalDataSource globalDataSource)
        {
            this.condensateMeteringEventService = genericService;
            this.globalDataSource = globalDataSource;
        }

        public async Task<Result<CondensateMeteringEvent>> Handle(AcknowledgeCondensateMeteringEventCommand request, CancellationToken cancellationToken)
        {
            // A missing event is reported as an error result, not an exception, and nothing is
            // sent to the service.
            if (request.CondensateMeteringEvent == null)
                return new ResultError<CondensateMeteringEvent>("CondensateMeteringEvent is null.");
            request.CondensateMeteringEvent.Acknowledgement = AcknowledgementStatus.Acknowledged;
            // Needs globalDataSource.User to be set first. Any earlier acknowledgement record on
            // the event is replaced, and the time is taken in UTC.
            request.CondensateMeteringEvent.AcknowledgementInfo = new Acknowledgement
            {
                AcknowledgedBy = this.globalDataSource.User.Name,
                AcknowledgedByEmail = this.globalDataSource.User.Email,
                AcknowledgeDateTime = DateTime.UtcNow,
                Position = this.globalDataSource.User.Position
            };

            // The request's event is swapped for the object the service returns, so the result
            // carries that object rather than the one passed in.
            request.CondensateMeteringEvent = await this.condensateMeteringEventService.UpdateAsync(request.CondensateMeteringEvent, request.CondensateMeteringEvent.Id);

            return new ResultSuccess<CondensateMeteringEvent>(request.CondensateMeteringEvent);
        }
    }
}
