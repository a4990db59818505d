/*
 * MediatR request with no response value that carries one DailyRawWellTest, which the sender must
 * set.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;

using MediatR;
namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class ProsperMatchDataCommand : IRequest
    {
        public DailyRawWellTest DailyRawWellTest { get; set; } = null!;
    }
}
