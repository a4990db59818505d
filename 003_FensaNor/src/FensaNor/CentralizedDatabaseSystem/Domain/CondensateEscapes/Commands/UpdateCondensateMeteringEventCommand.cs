/*
 * MediatR request carrying a condensate metering event to save; its handler returns an error
 * result when the event is null.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands
{
    public class UpdateCondensateMeteringEventCommand : IRequest<Result<CondensateMeteringEvent>>
    {
        public CondensateMeteringEvent? CondensateMeteringEvent { get; set; }
    }
}
