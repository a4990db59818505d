/*
 * MediatR request to reject a condensate metering event. The handler shown stores RejectReason in
 * the acknowledgement remark after a "Rejected: " prefix.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using MediatR;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands
{
    public class RejectCondensateMeteringEventCommand : IRequest<Result<CondensateMeteringEvent>>
    {
        public CondensateMeteringEvent? CondensateMeteringEvent { get; set; }
        public string? RejectReason { get; set; }
    }
}
