using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries
{
    /// <summary>
    /// Accepted well test validations of one well within a date range, with the grid's filters, sorting and paging.
    /// </summary>
    public class AcceptedWellTestValidationQuery : IRequest<Result<ICollection<AcceptedWellTestValidation>>>
    {
        public string WellName { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public IEnumerable<FilterDescriptor> FilterDescriptors { get; set; }

        public int? Skip { get; set; }

        public int? Top { get; set; }

        public IEnumerable<SortDescriptor> SortDescriptors { get; set; }
    }
}
