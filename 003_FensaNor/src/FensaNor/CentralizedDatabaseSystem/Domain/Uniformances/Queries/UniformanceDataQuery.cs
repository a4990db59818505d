using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries
{
    /// <summary>
    /// The readings of one historian tag between Start and End, raw or sampled every SampleInterval
    /// milliseconds.
    /// </summary>
    public class UniformanceDataQuery : IRequest<Result<ICollection<UniformanceData>>>
    {
        public string TagName { get; set; }
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
        public bool? IsRawData { get; set; }
        public long? SampleInterval { get; set; }
    }
}
