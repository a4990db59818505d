/*
 * Saves a condensate metering event as given through the unit-of-work generic service and returns
 * the stored entity in a success result. A null event gives an error result and no update call.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Handlers
{
    public class UpdateCondensateMeteringEventCommandHandler : IRequestHandler<UpdateCondensateMeteringEventCommand, Result<CondensateMeteringEvent>>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<CondensateMeteringEvent> condensateMeteringEventService;

        public UpdateCondensateMeteringEventCommandHandler(Brinotro.Core.Domain.Services.IUnitGenericService<CondensateMeteringEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            this.condensateMeteringEventService = genericService;
        }

        public async Task<Result<CondensateMeteringEvent>> Handle(UpdateCondensateMeteringEventCommand request, CancellationToken cancellationToken)
        {
            if (request.CondensateMeteringEvent == null)
                return new ResultError<CondensateMeteringEvent>("CondensateMeteringEvent is null.");

            // The event's own Id is passed as the key that selects the record to update. The
            // request property is then overwritten with the value UpdateAsync returns.
            request.CondensateMeteringEvent = await this.condensateMeteringEventService.UpdateAsync(request.CondensateMeteringEvent!, request.CondensateMeteringEvent!.Id);

            return new ResultSuccess<CondensateMeteringEvent>(request.CondensateMeteringEvent!);
        }
    }
}
