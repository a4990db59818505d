/*
 * Rejects a condensate metering event. It sets the event's acknowledgement status to Rejected and
 * records who rejected it and when, taking the current user from the global data source. It then
 * saves the change through the unit-of-work generic service. The caller gets the updated entity in
 * a success result, or an error result when no event was supplied.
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
    public class RejectCondensateMeteringEventCommandHandler : IRequestHandler<RejectCondensateMeteringEventCommand, Result<CondensateMeteringEvent>>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<CondensateMeteringEvent> condensateMeteringEventService;
        private readonly IGlobalDataSource globalDataSource;

        public RejectCondensateMeteringEventCommandHandler(Brinotro.Core.Domain.Services.IUnitGenericService<CondensateMeteringEvent, ICentralizedDatabaseSystemUnitOfWork> genericService,
            IGlobalDataSource globalDataSource)
        {
            this.condensateMeteringEventService = genericService;
            this.globalDataSource = globalDataSource;
        }

        public async Task<Result<CondensateMeteringEvent>> Handle(RejectCondensateMeteringEventCommand request, CancellationToken cancellationToken)
        {
            if (request.CondensateMeteringEvent == null)
                return new ResultError<CondensateMeteringEvent>("CondensateMeteringEvent is null.");
            request.CondensateMeteringEvent!.Acknowledgement = AcknowledgementStatus.Rejected;
            // The whole acknowledgement record is replaced and the time is taken in UTC. The
            // remark is "Rejected: " plus the reason, so a null reason leaves just "Rejected: ".
            request.CondensateMeteringEvent!.AcknowledgementInfo = new Acknowledgement
            {
                AcknowledgedBy = this.globalDataSource.User.Name,
                AcknowledgedByEmail = this.globalDataSource.User.Email,
                AcknowledgeDateTime = DateTime.UtcNow,
                Position = this.globalDataSource.User.Position,
                Remark = "Rejected: " + request.RejectReason
            };

            // The entity returned by UpdateAsync replaces the request's event, so the result
            // carries what the service returned rather than the object sent in.
            request.CondensateMeteringEvent = await this.condensateMeteringEventService.UpdateAsync(request.CondensateMeteringEvent!, request.CondensateMeteringEvent.Id);

            return new ResultSuccess<CondensateMeteringEvent>(request.CondensateMeteringEvent!);
        }
    }
}
