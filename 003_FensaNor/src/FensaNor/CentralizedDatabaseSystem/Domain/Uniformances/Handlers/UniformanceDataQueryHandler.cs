using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Handlers
{
    /// <summary>
    /// Asks the central database service for the historian readings of one tag and returns those
    /// with a value, their times in local time, as a success result.
    /// </summary>
    public class UniformanceDataQueryHandler : IRequestHandler<UniformanceDataQuery, Result<ICollection<UniformanceData>>>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService;
        public UniformanceDataQueryHandler(ICentralizedDatabaseSystemService cdsService)
        {
            centralizedDatabaseSystemService = cdsService;
        }

        public async Task<Result<ICollection<UniformanceData>>> Handle(UniformanceDataQuery request, CancellationToken cancellationToken)
        {
            // Exceptions from the service are not caught here and reach the caller.
            var readings = await centralizedDatabaseSystemService.GetUniformanceDataAsync(request.TagName, request.Start, request.End, isRawdata: request.IsRawData, sampleInterval: request.SampleInterval);
            return new ResultSuccess<ICollection<UniformanceData>>(readings.Where(x => x.Value.HasValue)
                .Select(x => new UniformanceData { TagName = x.TagName, Timestamp = x.Timestamp.LocalDateTime, Value = x.Value.Value }).ToList());
        }
    }
}
