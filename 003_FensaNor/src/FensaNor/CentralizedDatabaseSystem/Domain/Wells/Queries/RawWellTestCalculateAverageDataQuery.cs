using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries
{
    /// <summary>
    /// The average of a well test's raw data on one day between a start and an end time.
    /// </summary>
    public class RawWellTestCalculateAverageDataQuery : IRequest<Result<DailyRawWellTest>>
    {
        public string WellName { get; set; }

        public string WellTestName { get; set; }

        public DateTime Date { get; set; }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }
    }
}
