/*
 * Carries the condensate metering event to acknowledge as a MediatR request; the handler answers
 * with a Result wrapping the event.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands
{
    public class AcknowledgeCondensateMeteringEventCommand : IRequest<Result<CondensateMeteringEvent>>
    {
        public CondensateMeteringEvent? CondensateMeteringEvent { get; set; }
    }
}
