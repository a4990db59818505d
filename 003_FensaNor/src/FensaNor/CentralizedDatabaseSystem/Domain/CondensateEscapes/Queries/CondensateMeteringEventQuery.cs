using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries
{
    /// <summary>
    /// The condensate metering events of a date range, with the grid's filter, sort and paging.
    /// </summary>
    public class CondensateMeteringEventQuery : IRequest<Result<ICollection<CondensateMeteringEvent>>>
    {
        public IEnumerable<FilterDescriptor> FilterDescriptors { get; set; }
        public IEnumerable<SortDescriptor> SortDescriptors { get; set; }
        public int? Skip { get; set; }
        public int? Top { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
