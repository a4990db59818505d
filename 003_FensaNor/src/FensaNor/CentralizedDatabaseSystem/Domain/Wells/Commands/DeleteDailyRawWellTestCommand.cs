/*
 * MediatR request naming one DailyRawWellTest to delete. The property starts as null!, so the
 * sender must set it.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;

using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class DeleteDailyRawWellTestCommand : IRequest<Result>
    {
        public DailyRawWellTest DailyRawWellTest { get; set; } = null!;
    }
}
