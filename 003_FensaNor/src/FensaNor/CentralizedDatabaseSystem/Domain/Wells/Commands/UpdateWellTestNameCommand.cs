/*
 * MediatR request answered with a plain Result; it names a well by WellName and gives a Date with
 * an offset.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class UpdateWellTestNameCommand : IRequest<Result>
    {
        public string WellName { get; set; } = null!;

        public DateTimeOffset Date { get; set; }
    }
}
