/*
 * MediatR request with no response value that carries a DailyRawWellTest and a numeric Id. The
 * DailyRawWellTest starts as null! and must be set.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class ProsperUpdateDataCommand : IRequest
    {
        public DailyRawWellTest DailyRawWellTest { get; set; } = null!;

        public long Id { get; set; }
    }
}
