/*
 * MediatR upsert request for one DailyRawWellTest, answered with a Result that wraps a
 * DailyRawWellTest. The property starts as null!, so senders must set it.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;

using FensaNor.CentralizedDatabaseSystem.Domain.Results;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands
{
    public class UpsertDailyRawWellTestCommand : IRequest<Result<DailyRawWellTest>>
    {
        public DailyRawWellTest DailyRawWellTest { get; set; } = null!;
    }
}
